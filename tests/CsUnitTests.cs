using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs the first commit's csUnit test classes (compiled into this assembly from their folders):
    /// every public parameterless method whose name starts with "test", each as its own case.
    /// </summary>
    public class CsUnitTests
    {
        public static IEnumerable<object[]> Methods()
        {
            return typeof(CsUnitTests).Assembly.GetTypes()
                .Where(t => t.Namespace != "Tests" && t.Name.EndsWith("Test") && t.IsPublic)
                .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                .Where(m => m.GetParameters().Length == 0 && m.Name.StartsWith("test", StringComparison.OrdinalIgnoreCase))
                .Select(m => new object[] { m.DeclaringType.FullName + "." + m.Name });
        }

        static Dictionary<Type, object> instances = new Dictionary<Type, object>();

        [Theory, MemberData(nameof(Methods))]
        public void Runs(string name)
        {
            int dot = name.LastIndexOf('.');
            Type type = typeof(CsUnitTests).Assembly.GetType(name.Substring(0, dot));
            // As in csUnit, a class's tests share one instance and run in the order they are written.
            // The first commit's web-service tests call the service as the logged-in user: the stand-in server's account.
            if (type.Namespace.EndsWith("WebServices.Test")) WebServicesTests.LogIn();
            if (!instances.ContainsKey(type)) instances[type] = Activator.CreateInstance(type);
            try { type.GetMethod(name.Substring(dot + 1)).Invoke(instances[type], null); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }
    }
}
