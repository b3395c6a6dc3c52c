// Stand-in for System.Runtime.CompilerServices.IgnoresAccessChecksToAttribute, which the Android build generates
// for the resource designer (Telrenex.Api.AndroidWrapper Resources.Designer.cs carries it); a marker with the assembly name.
using System;

namespace System.Runtime.CompilerServices
{
	[AttributeUsage (AttributeTargets.All, AllowMultiple = true)]
	public sealed class IgnoresAccessChecksToAttribute : Attribute
	{
		public IgnoresAccessChecksToAttribute (string assemblyName) { AssemblyName = assemblyName; }
		public string AssemblyName { get; }
	}
}
