/*
 * Text box that treats the four arrow keys as input keys and, for each one, raises its own
 * KeyPress event with a private marker character, so KeyPress subscribers also hear arrow presses.
 */
using System;
using System.Windows.Forms;

namespace BriveRel
{
    public class ArrowKeyTextBox :TextBox 
    {
		private const char myLeft='\u00fc';
		private const char myRight='\u00fd';
		private const char myUp='\u00fe';
		private const char myDown='\u00ff';
		
		private const Int32 WM_ACTIVATEAPP	= 0x001C;
		private const Int32 WM_VSCROLL = 0x115;
		private const Int32 EM_LINESCROLL	= 0x00B6;
		private const Int32 EM_SCROLL = 0x00b5;
		private const Int32 EM_SCROLLCARET	= 0x00B7;

		private Boolean appActive =true;



		
		/// <summary>
		/// Each arrow key raises a KeyPress carrying its marker and returns true, so the box keeps
		/// the key instead of moving focus; other keys use the base rule.
		/// </summary>
		protected override bool IsInputKey(Keys key) 
		{
			switch(key) 
			{
				case (Keys.Left):
					this.OnKeyPress(new KeyPressEventArgs(myLeft));				
					return true;					
				case (Keys.Right):
					this.OnKeyPress(new KeyPressEventArgs(myRight));				
					return true;
				case (Keys.Up):
					this.OnKeyPress(new KeyPressEventArgs(myUp));				
					return true;
				case (Keys.Down):
					this.OnKeyPress(new KeyPressEventArgs(myDown));				
					return true;
				default:
					return base.IsInputKey(key);
			}
			

		}

    }
}
