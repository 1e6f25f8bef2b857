/*
 * Holds a shared flag telling whether the importer is running.
 */
namespace Domain.Caldanor
{
    public class SemaforoCaldanorSingleton
    {
        public static bool ImportadorEmExecucao { get; set; }
    }
}
