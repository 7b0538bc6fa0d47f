/*
 * A test creates one ConfigFile in a using block, so the config file exists only inside that
 * block. Every instance writes and deletes the same path, so only one can be alive at a time.
 * Field and Click find non-public instance members by name through reflection.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace SOLRETOR.ERAPOR.WS.UI.WinForm.Tests
{
    /// <summary>
    /// Writes the service's config file where the program reads it (Application.StartupPath) and removes
    /// it afterwards; also reaches the form's private controls and handlers as a click would.
    /// </summary>
    public sealed class ConfigFile : IDisposable
    {
        public const string Name = "SOLRETOR.ERAPOR.WinService.exe.config";

        public static string PathOf { get { return Path.Combine(Application.StartupPath, Name); } }

        public ConfigFile(string connectionString, string appSettings)
        {
            // A null connection string leaves the connectionStrings section empty. appSettings is
            // pasted in as given, so it must be complete add elements that end in a newline.
            // Neither string is XML-escaped.
            File.WriteAllText(PathOf, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<configuration>\n  <connectionStrings>\n"
                + (connectionString == null ? "" : "    <add name=\"ERAPOR\" connectionString=\"" + connectionString + "\" />\n")
                + "  </connectionStrings>\n  <appSettings>\n" + appSettings + "  </appSettings>\n</configuration>\n");
        }

        public void Dispose()
        {
            File.Delete(PathOf);
        }

        public static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        public static void Click(object form, string handler, EventArgs args = null)
        {
            try
            {
                MethodInfo method = form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance);
                // Handlers that take parameters get the form itself as sender, and EventArgs.Empty
                // when no args are passed.
                method.Invoke(form, method.GetParameters().Length == 0 ? null : new object[] { form, args ?? EventArgs.Empty });
            }
            catch (TargetInvocationException e)
            {
                // Unwrapping the exception lets Assert.Throws see the type the handler threw, not
                // TargetInvocationException.
                throw e.InnerException;
            }
        }
    }
}
