using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BPA.Tests
{
	/// <summary>Drives controls as a user would: shown on a form, painted, clicked.</summary>
	public static class Ui
	{
		public static Form Show(Control c, int width, int height)
		{
			Form f = new Form();
			f.ClientSize = new Size(width, height);
			c.Bounds = new Rectangle(0, 0, width, height);
			f.Controls.Add(c);
			f.Show();
			Application.DoEvents();
			return f;
		}

		public static Bitmap Paint(Control c)
		{
			Bitmap bmp = new Bitmap(c.Width, c.Height);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.White);
				Call(c, "OnPaint", new PaintEventArgs(g, c.ClientRectangle));
			}
			return bmp;
		}

		public static void Call(Control c, string method, EventArgs e)
		{
			MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
				null, new Type[] { e.GetType() }, null);
			if (m == null) m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic);
			m.Invoke(c, new object[] { e });
		}

		public static void Mouse(Control c, string method, int x, int y)
		{
			Call(c, method, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
		}

		/// <summary>Presses at x, moves to toX and lets go there, all at height y.</summary>
		public static void Drag(Control c, int x, int toX, int y)
		{
			Mouse(c, "OnMouseDown", x, y);
			Mouse(c, "OnMouseMove", toX, y);
			Mouse(c, "OnMouseUp", toX, y);
		}

		public static void Click(Control c, int x, int y)
		{
			Mouse(c, "OnMouseDown", x, y);
			if (!c.IsDisposed) Mouse(c, "OnMouseUp", x, y);
		}

		/// <summary>Counts pixels of bmp near colour c.</summary>
		public static int Count(Bitmap bmp, Func<Color, bool> match)
		{
			int n = 0;
			for (int x = 0; x < bmp.Width; x++)
				for (int y = 0; y < bmp.Height; y++)
					if (match(bmp.GetPixel(x, y))) n++;
			return n;
		}

		/// <summary>
		/// Runs action while a timer answers the first modal dialog that opens with the button
		/// whose DialogResult is answer, as a user would click it; true when a dialog was answered.
		/// </summary>
		public static bool Answer(DialogResult answer, Action action)
		{
			bool answered = false;
			Timer t = new Timer();
			t.Interval = 50;
			t.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
				{
					if (!f.Modal) continue;
					foreach (Control b in f.Controls[1].Controls)
					{
						if (((Button)b).DialogResult == answer) { t.Stop(); answered = true; ((Button)b).PerformClick(); return; }
					}
				}
			};
			t.Start();
			action();
			t.Stop();
			return answered;
		}
	}
}
