// Replacement for the LINQ to SQL mapping attributes (System.Data.Linq.Mapping), which .NET 10 does not ship.
// It holds only the attributes and properties that src/entity uses; nothing reads them at run time here.
using System;

namespace System.Data.Linq.Mapping
{
    /// <summary>
    /// Maps a class to a database table.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class TableAttribute : Attribute
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// Maps a property to a column of the table.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ColumnAttribute : Attribute
    {
        public bool IsPrimaryKey { get; set; }

        public bool IsDbGenerated { get; set; }

        public bool IsVersion { get; set; }

        public string DbType { get; set; }
    }
}
