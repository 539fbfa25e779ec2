using System;
using System.IO;

namespace Zensaro.WorkflowFramework.Example
{
    /// <summary>
    /// Plays the host console's part: takes a manager's class name and Name=Value choices,
    /// creates the workflow and prints its file, or the message for the user.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var inputParams = new OncoScanInputParameters();
            foreach (var arg in args[1..])
            {
                var parts = arg.Split('=', 2);
                var property = typeof(OncoScanInputParameters).GetProperty(parts[0]);
                if (property != null && property.PropertyType == typeof(string))
                    property.SetValue(inputParams, parts[1]);
                else
                    inputParams.ParamValues[parts[0]] = parts[1];
            }

            var managerType = typeof(WorkflowCreationManager).Assembly.GetType(typeof(WorkflowCreationManager).Namespace + "." + args[0]);
            var manager = (WorkflowCreationManager)Activator.CreateInstance(managerType);
            if (!manager.CreateWorkflow(inputParams))
            {
                Console.WriteLine(manager.ErrMsg);
                return 1;
            }
            Console.WriteLine(File.ReadAllText(manager.WorkflowFile));
            return 0;
        }
    }
}
