using System.Reflection;

#pragma warning disable 1701, 1702
[assembly: AssemblyVersion("1.0.3163.17879")]
#pragma warning restore 1701, 1702
