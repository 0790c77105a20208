using System.Linq;
using System.Windows.Forms;

namespace Renrero.Shared
{
	/// <summary>
	/// The program's message box: every overload shows a MessageBox with the same arguments.
	/// </summary>
	public class SMessageBox
	{
		private SMessageBox() {}

		/// <summary>
		/// Mono's message box takes I (also with Alt) as the shortcut of its third button, Ignore, and reads that
		/// button's text even when the box has fewer than three buttons (OK, OK and Cancel, Yes and No, whatever
		/// the owner or caption): the key throws out of the box's message loop and ends the program. Such a key
		/// is dropped before it reaches the box, as Windows ignores it there.
		/// </summary>
		private class IgnoreKeyFilter : IMessageFilter
		{
			public bool PreFilterMessage(ref Message m)
			{
				const int WM_CHAR = 0x102, WM_SYSCHAR = 0x106;
				if ((m.Msg != WM_CHAR && m.Msg != WM_SYSCHAR) || char.ToUpper((char)(int)(long)m.WParam) != 'I')
					return false;
				Control target = Control.FromChildHandle(m.HWnd);
				Form box = target == null ? null : target.FindForm();
				return box != null && box.GetType().Name == "MessageBoxForm" && box.Controls.OfType<Button>().Count() < 3;
			}
		}

		static SMessageBox()
		{
			Application.AddMessageFilter(new IgnoreKeyFilter());
		}

		public static DialogResult Show(string text)
		{
			return MessageBox.Show(text);
		}

		public static DialogResult Show(string text, string caption)
		{
			return MessageBox.Show(text, caption);
		}

		public static DialogResult Show(IWin32Window owner, string text)
		{
			return MessageBox.Show(owner, text);
		}

		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
		{
			return MessageBox.Show(text, caption, buttons);
		}

		public static DialogResult Show(IWin32Window owner, string text, string caption)
		{
			return MessageBox.Show(owner, text, caption);
		}

		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return MessageBox.Show(text, caption, buttons, icon);
		}

		public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons)
		{
			return MessageBox.Show(owner, text, caption, buttons);
		}

		public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return MessageBox.Show(owner, text, caption, buttons, icon);
		}
	}
}
