/*
 * Declares an internal class whose static constructor, instance constructor and static Initialize
 * method all have empty bodies.
 */
using global::System;
using global::System.ComponentModel;
using global::System.Diagnostics;
using global::System.Drawing;
using global::System.Net;
using global::System.Net.Http;
using global::System.Net.Http.Headers;
using global::System.Runtime.CompilerServices;
using global::System.Text;
using global::System.Threading;
using global::System.Web;
using global::System.Windows.Forms;
using global::System.Xml;
using global::Microsoft.CSharp;

namespace RuntimeSupport
{
	internal class RuntimeStub
	{
		/// <summary>
		/// NoInlining makes the JIT keep each call to these empty methods as a real call instead of
		/// folding it into the caller.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Initialize()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RuntimeStub()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static RuntimeStub()
		{
		}

		private static bool initialized;
	}
}
