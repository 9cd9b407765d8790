using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Program.Tests
{
	/// <summary>
	/// Reaches the controls and protected handlers of forms as the user's input reaches them, and
	/// runs a job on a UI thread of its own.
	/// </summary>
	internal static class FormTools
	{
		public static IEnumerable<Control> AllControls(Control control)
		{
			foreach (Control child in control.Controls)
			{
				yield return child;
				foreach (Control grandChild in AllControls(child))
					yield return grandChild;
			}
		}

		/// <summary>Calls a protected handler (OnLoad, OnClick, ...) of a form or control that is not shown.</summary>
		public static void Raise(Control control, string method, EventArgs e = null)
		{
			e = e ?? EventArgs.Empty;
			control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
		}

		/// <summary>
		/// Runs the job on an STA thread of its own, which a dialog it opens may wait on; fails with
		/// 'hung' when the job has not ended in the given seconds, and with the job's exception.
		/// </summary>
		public static void OnUiThread(Action job, int seconds, string hung)
		{
			Exception error = null;
			Thread thread = new Thread(() => { try { job(); } catch (Exception e) { error = e; } });
			thread.SetApartmentState(ApartmentState.STA);
			thread.IsBackground = true;
			thread.Start();
			Assert.True(thread.Join(TimeSpan.FromSeconds(seconds)), hung);
			if (error != null)
				throw new Exception("The job on the UI thread failed", error);
		}
	}
}
