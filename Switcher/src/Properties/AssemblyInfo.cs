using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// The settings form shows the product, file version and copyright; the single-instance check
// compares file versions.
[assembly: AssemblyTitle("Switcher")]
[assembly: AssemblyCompany("Sample Author")]
[assembly: AssemblyProduct("Switcher")]
[assembly: AssemblyCopyright("Copyright © 2006-2007 by Sample Author.")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("2.0.0.0")]
[assembly: AssemblyFileVersion("2.0.0.0")]
[assembly: InternalsVisibleTo("Switcher.Tests")]
