using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs a test's body in a fresh load of the game, the stand-ins and the host, as a fresh start of
/// the program would: no static of one test reaches the next. The body must capture nothing. Saved
/// data goes to a folder of the test's own.
/// </summary>
public static class Isolated
{
    sealed class Context : AssemblyLoadContext
    {
        public Context() : base(isCollectible: true)
        {
        }

        protected override Assembly Load(AssemblyName name)
        {
            string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            bool own = name.Name == "Tests" || name.Name == "Host" || name.Name == "Assembly-CSharp" || name.Name == "Stubs";
            return own ? LoadFromAssemblyPath(path) : null;
        }
    }

    /// <summary>
    /// A folder for saved data, to share between two runs as two starts of the program.
    /// </summary>
    public static string NewFolder()
    {
        return Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    }

    public static void Run(Action body, string folder = null)
    {
        var context = new Context();
        try
        {
            Assembly tests = context.LoadFromAssemblyName(typeof(Isolated).Assembly.GetName());
            var method = (MethodInfo)tests.ManifestModule.ResolveMethod(body.Method.MetadataToken);
            object target = method.IsStatic ? null : Activator.CreateInstance(method.DeclaringType, true);
            tests.GetType(typeof(Isolated).FullName).GetMethod(nameof(Prepare), BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { folder ?? NewFolder() });
            method.Invoke(target, null);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        finally
        {
            context.Unload();
        }
    }

    static void Prepare(string folder)
    {
        Engine.PersistentDataPath = folder;
    }
}
