/*
 * Extension method that treats a string as a program path and runs it through a new
 * ProcessInvoker, forwarding the arguments and input and returning the invoker's result.
 */
namespace CardSetup.Utils
{
    public static class StringExtensions
    {
        public static ProcessInvoker.ProcessResult ExecuteWith(this string fileName, string args, params string[] input)
        {
            ProcessInvoker worker = new ProcessInvoker(fileName);
            return worker.Execute(args, input);
        }
    }
}
