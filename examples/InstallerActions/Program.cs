// Plays Windows Installer's part for the installer custom actions: sets the properties given as NAME=VALUE, calls
// the actions named (Class.Method, or Method alone where one class has it) in order with the stand-in Session, and
// prints each result, then the messages, properties and temporary rows they leave. As Windows Installer does, an
// action gets the property named after it as CustomActionData (how an immediate action hands data to a deferred
// one), and an action that throws fails.
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Deployment.WindowsInstaller;

static class Program
{
    // The classes holding [CustomAction] methods: another part's actions are one more line here.
    static readonly Type[] Classes =
    {
        typeof(Garnoro.Install.CustomActions.OAS.CA),
        typeof(Garnoro.Install.CustomActions.WebServices.WebServices),
        typeof(Garnoro.Install.CustomActions.Core.IIS),
        typeof(Garnoro.Install.CustomActions.Core.EventLogHelper),
        typeof(Garnoro.Install.CustomActions.DRS),
        typeof(Garnoro.Install.CustomActions.Common),
        typeof(Garnoro.Install.CustomActions.Server),
        typeof(Garnoro.Install.CustomActions.Web),
        typeof(Garnoro.Install.CustomActions.Traceability),
        typeof(Garnoro.Install.CustomActions.Database.Database),
    };

    static int Main(string[] args)
    {
        Session session = new Session();
        foreach (string arg in args.Where(a => a.Contains("=")))
            session[arg.Substring(0, arg.IndexOf('='))] = arg.Substring(arg.IndexOf('=') + 1);

        int failed = 0;
        foreach (string name in args.Where(a => !a.Contains("=")))
        {
            MethodInfo[] actions = Classes.SelectMany(c => c.GetMethods(BindingFlags.Public | BindingFlags.Static))
                .Where(m => m.IsDefined(typeof(CustomActionAttribute), false) && (m.Name == name || m.DeclaringType.Name + "." + m.Name == name)).ToArray();
            if (actions.Length != 1)
            {
                Console.WriteLine("{0}: {1}", name, actions.Length == 0 ? "no such action" : "several, name one: " + string.Join(", ", actions.Select(m => m.DeclaringType.Name + "." + m.Name)));
                return 2;
            }

            session["CustomActionData"] = session[actions[0].Name];
            object result;
            try
            {
                result = actions[0].Invoke(null, new object[] { session });
            }
            catch (TargetInvocationException e)
            {
                result = ActionResult.Failure + " (" + e.InnerException.GetType().Name + ": " + e.InnerException.Message + ")";
            }
            Console.WriteLine("{0}: {1}", name, result);
            if (!ActionResult.Success.Equals(result)) failed++;
        }

        foreach (string message in session.Messages)
            Console.WriteLine("  message  " + message);
        foreach (var property in session.Properties.OrderBy(p => p.Key, StringComparer.Ordinal))
            Console.WriteLine("  property {0}={1}", property.Key, property.Value);
        foreach (var table in session.Database.TemporaryRows)
            foreach (Record row in table.Value)
                Console.WriteLine("  row      {0}: {1}", table.Key, row);
        return failed == 0 ? 0 : 1;
    }
}
