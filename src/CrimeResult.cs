/*
 * One crime's outcome for its report, with per-cop professionalism changes keyed by cop Id.
 */
using System.Collections.Generic;

public class CrimeResult
{
    public CrimeResults Result;
    public Loot FoundLoot;
    public string SpecialReport;
    public List<Employee> DeadCops = new List<Employee>();
    public Dictionary<string, ProfessionalismChange> ProfessionalismChanges = new Dictionary<string, ProfessionalismChange>();
}
