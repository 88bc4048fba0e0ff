using System;
using System.Drawing;
using System.Windows.Forms;

using RendaRa;

namespace Example
{
	/// <summary>
	/// Hosts one LordaRo on a panel, hands the panel's mouse to it and shows the frame in the title.
	/// </summary>
	public class Program
	{
		[STAThread]
		static void Main()
		{
			Form form=new Form();
			form.ClientSize=new Size(400,300);
			Panel parent=new Panel();
			parent.Dock=DockStyle.Fill;
			parent.BackColor=Color.DimGray;
			LordaRo frame=new LordaRo();
			frame.ControlColor=Color.Red;
			parent.Controls.Add(frame);
			form.Controls.Add(parent);
			frame.updateSizeAndLocation(100,75,200,150);
			parent.MouseDown+=delegate(object sender,MouseEventArgs e){frame.parentMouseDown(e);};
			parent.MouseMove+=delegate(object sender,MouseEventArgs e){frame.parentMouseMove(e);};
			parent.MouseUp+=delegate(object sender,MouseEventArgs e){frame.parentMouseUp(e);};
			// The frame applies a change on its next paint, so it is painted before it is read.
			EventHandler show=delegate(object sender,EventArgs e){frame.Update();form.Text="LordaRo "+frame.Location+" "+frame.Size;};
			frame.ControlMove+=show;
			frame.ControlResize+=show;
			Application.Run(form);
		}
	}
}
