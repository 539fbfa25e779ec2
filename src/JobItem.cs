namespace Zensaro.WorkflowFramework
{
    /// <summary>
    /// A job to run before the workflow itself.
    /// </summary>
    public class JobItem
    {
    }
}
