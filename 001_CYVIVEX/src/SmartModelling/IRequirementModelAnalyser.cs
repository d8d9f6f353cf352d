/*
 * Contract that analyses a RequirementModel and reports the outcome as a bool.
 */
namespace CYVIVEX.SmartModelling
{
    public interface IRequirementModelAnalyser
    {
        bool AnalyseModel(RequirementModel model);
    }
}
