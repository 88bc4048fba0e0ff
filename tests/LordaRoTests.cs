/*
 * Checks the LordaRo control end to end: its ring-shaped region and handles, handle and frame
 * drags, aspect ratio, wheel scaling, and the events these raise. The constructor builds a fresh
 * form for each test, with the frame at (50,40) and size 100x60. Helpers press, move and release
 * through the controls' protected handlers, then repaint before any bounds are read. The counters
 * moves and resizes record the frame's own ControlMove and ControlResize events.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

using RendaRa;

namespace RendaRa.Tests
{
	/// <summary>
	/// Each test hosts one LordaRo on a panel of a form, joined as the example joins them, and
	/// drives it through the control's own mouse handlers and public calls under Xvfb.
	/// </summary>
	public class LordaRoTests : IDisposable
	{
		Form form=new Form();
		Panel parent=new Panel();
		LordaRo frame=new LordaRo();
		/// <summary>
		/// Title of the modal notice, captured by the timer tick just before it closes the box.
		/// </summary>
		string notice;
		int moves, resizes;
		Timer timer=new Timer();

		public LordaRoTests()
		{
			form.StartPosition=FormStartPosition.Manual;
			form.Location=new Point(300,300);
			form.ClientSize=new Size(400,300);
			parent.Dock=DockStyle.Fill;
			parent.Controls.Add(frame);
			form.Controls.Add(parent);
			frame.updateSizeAndLocation(50,40,100,60);
			parent.MouseDown+=delegate(object sender,MouseEventArgs e){frame.parentMouseDown(e);};
			parent.MouseMove+=delegate(object sender,MouseEventArgs e){frame.parentMouseMove(e);};
			parent.MouseUp+=delegate(object sender,MouseEventArgs e){frame.parentMouseUp(e);};
			frame.ControlMove+=delegate{moves++;};
			frame.ControlResize+=delegate{resizes++;};
			// The demo notice is modal: a timer closes it as a user would.
			timer.Interval=100;
			// Any open form other than the test form is taken to be the notice; if no such form is
			// open, the tick does nothing.
			timer.Tick+=delegate
			{
				Form box=null;
				foreach(Form open in Application.OpenForms)
					if(open!=form)
						box=open;
				if(box!=null)
				{
					notice=box.Text;
					box.Close();
				}
			};
			timer.Start();
			form.Show();
			// Painting once applies the initial updateSizeAndLocation, so every test starts from
			// the bounds (50,40,100,60).
			frame.Refresh();
		}

		public void Dispose()
		{
			timer.Dispose();
			form.Dispose();
		}

		static MouseEventArgs Mouse(Point p)
		{
			// Left button, one click and no wheel delta; only the point varies between calls.
			return new MouseEventArgs(MouseButtons.Left,1,p.X,p.Y,0);
		}

		static void Raise(Control c,string name,MouseEventArgs e)
		{
			// OnMouseDown and the other handlers are protected on Control, so reflection invokes
			// them. A misspelled name makes GetMethod return null, and the Invoke call then
			// throws.
			typeof(Control).GetMethod(name,BindingFlags.NonPublic|BindingFlags.Instance).Invoke(c,new object[]{e});
		}

		/// <summary>
		/// Presses on c at from, moves the cursor to to and releases, both in c's coordinates,
		/// then paints so the frame applies what it accepted.
		/// </summary>
		void Drag(Control c,Point from,Point to)
		{
			// The cursor is moved as well, so a handler that reads Cursor.Position sees the same
			// point as the event arguments.
			Cursor.Position=c.PointToScreen(from);
			Raise(c,"OnMouseDown",Mouse(from));
			Cursor.Position=c.PointToScreen(to);
			Raise(c,"OnMouseMove",Mouse(to));
			Raise(c,"OnMouseUp",Mouse(to));
			frame.Refresh();
		}

		Control Handle(int index)
		{
			// Handles are found by their integer Tag. A child whose Tag is not an int makes the
			// cast throw, and an unknown index returns null.
			foreach(Control c in frame.Controls)
				if((int)c.Tag==index)
					return c;
			return null;
		}

		void DragHandle(int index,int dx,int dy)
		{
			// (3,3) is the centre of a 6x6 handle. As the expected rectangles below show, indexes
			// run along the top row left to right (0-2), then the left and right middles (3, 4),
			// then the bottom row (5-7).
			Drag(Handle(index),new Point(3,3),new Point(3+dx,3+dy));
		}

		void Set(int x,int y,int width,int height)
		{
			frame.updateSizeAndLocation(x,y,width,height);
			frame.Refresh();
		}

		void AssertBounds(int x,int y,int width,int height)
		{
			Assert.Equal(new Rectangle(x,y,width,height),frame.Bounds);
		}

		[Fact]
		public void ShowsFrameWithRingHandlesColourAndToolTip()
		{
			Assert.Equal("LordaRo Demo",notice);
			AssertBounds(50,40,100,60);
			// Ring (3,3,94,54) less the hole (5,5,90,50), plus 6x6 handles at corners and midpoints.
			foreach(Point p in new Point[]{new Point(3,15),new Point(96,15),new Point(50,3),new Point(0,0),new Point(99,59),new Point(47,57)})
				Assert.True(frame.Region.IsVisible(p),p.ToString());
			foreach(Point p in new Point[]{new Point(50,30),new Point(5,15),new Point(2,15),new Point(97,15),new Point(30,1)})
				Assert.False(frame.Region.IsVisible(p),p.ToString());
			Assert.Equal(8,frame.Controls.Count);
			foreach(Control c in frame.Controls)
				Assert.True(c.Size==new Size(6,6) && c.BackColor==Color.White);
			frame.ControlColor=Color.Red;
			Assert.True(frame.BackColor==Color.Red && frame.ForeColor==Color.Red);
			// The tooltip is a private field, so it is read by reflection; its text begins with
			// the frame's location.
			ToolTip tip=(ToolTip)typeof(LordaRo).GetField("toolTip1",BindingFlags.NonPublic|BindingFlags.Instance).GetValue(frame);
			Assert.True(tip.Active);
			Assert.StartsWith(frame.Location+"  This is a demo version.",tip.GetToolTip(frame));
			frame.ToolTipInfo=false;
			frame.Refresh();
			Assert.False(tip.Active);
		}

		[Fact]
		public void EachHandleResizesWithTheOppositeSideFixed()
		{
			// Example: handle 0 at the top-left, moved by (-10,-10), grows the frame to
			// (40,30,110,70), while the bottom-right corner stays at (150,100).
			Rectangle[] expected=new Rectangle[]{new Rectangle(40,30,110,70),new Rectangle(50,30,100,70),
				new Rectangle(50,30,90,70),new Rectangle(40,40,110,60),new Rectangle(50,40,90,60),
				new Rectangle(40,40,110,50),new Rectangle(50,40,100,50),new Rectangle(50,40,90,50)};
			for(int i=0;i<8;i++)
			{
				Set(50,40,100,60);
				DragHandle(i,-10,-10);
				Assert.Equal(expected[i],frame.Bounds);
			}
		}

		[Fact]
		public void HandleDragUnderThreePixelsIsIgnored()
		{
			// A 2-pixel move of the bottom-right handle stays under the threshold, so neither the
			// bounds nor ControlResize change.
			DragHandle(7,2,-2);
			AssertBounds(50,40,100,60);
			Assert.Equal(0,resizes);
		}

		[Fact]
		public void HandleDragIsCutToTheMinimumSizeAndTheParentEdge()
		{
			// Shrinking by 100 stops at a 68x28 minimum; growing by 400 stops at the parent's
			// right edge, 400-50=350.
			DragHandle(7,-100,-100);
			AssertBounds(50,40,68,28);
			Set(50,40,100,60);
			DragHandle(7,400,20);
			AssertBounds(50,40,350,60);
			// A bordered parent's edge is its client area's.
			parent.BorderStyle=BorderStyle.FixedSingle;
			Set(50,40,100,60);
			DragHandle(7,400,20);
			AssertBounds(50,40,parent.ClientSize.Width-50,60);
		}

		[Fact]
		public void AspectRatioDerivesSizeAndMinimumSize()
		{
			frame.AspectRatio=true;
			frame.AspectRatioValue=2;
			// With ratio 2 the height rules: 250x100 becomes 200x100, and the minimum becomes
			// 56x28, or 28x56 at ratio 0.5.
			Set(50,40,250,100);
			AssertBounds(50,40,200,100);
			DragHandle(7,-200,-200);
			AssertBounds(50,40,56,28);
			frame.AspectRatioValue=0.5;
			Set(50,40,100,100);
			AssertBounds(50,40,100,200);
			DragHandle(7,-200,-200);
			AssertBounds(50,40,28,56);
		}

		[Fact]
		public void AspectRatioDragFollowsTheLargerChangeAndKeepsMiddleHandlesCentred()
		{
			frame.AspectRatio=true;
			frame.AspectRatioValue=2;
			Set(50,40,200,100);
			// A (20,4) drag follows the larger x change: width 220, height 220/2=110.
			DragHandle(7,20,4);
			AssertBounds(50,40,220,110);
			DragHandle(7,4,20);
			AssertBounds(50,40,260,130);
			// Middle handle 4 grows the width from 260 to 280 and the height from 130 to 140,
			// moving the top up 5 to stay centred; handle 6 likewise moves the left edge 10.
			DragHandle(4,20,0);
			AssertBounds(50,35,280,140);
			DragHandle(6,0,10);
			AssertBounds(40,35,300,150);
		}

		[Fact]
		public void DraggingTheFrameMovesTheGrabbedPoint()
		{
			// The grabbed point (4,30) follows the cursor by (30,20), so the location (50,40)
			// becomes (80,60).
			Drag(frame,new Point(4,30),new Point(34,50));
			AssertBounds(80,60,100,60);
		}

		[Fact]
		public void MoveWithinGranularityIsIgnoredAndTargetIsClamped()
		{
			// A (3,3) move is ignored. A move to x -100 would put the left edge at 50-104=-54,
			// which is clamped to 0.
			Drag(frame,new Point(4,30),new Point(7,33));
			AssertBounds(50,40,100,60);
			Drag(frame,new Point(4,30),new Point(-100,50));
			AssertBounds(0,60,100,60);
			parent.BorderStyle=BorderStyle.FixedSingle;
			Drag(frame,new Point(4,30),new Point(500,30));
			AssertBounds(parent.ClientSize.Width-100,60,100,60);
		}

		[Fact]
		public void WheelScalesAroundTheCentre()
		{
			// One wheel notch of 120 scales 100x60 up by 10 each way about its centre, giving
			// (45,35,110,70); ScrollHandle(false) then undoes it.
			Raise(frame,"OnMouseWheel",new MouseEventArgs(MouseButtons.None,0,50,30,120));
			frame.Refresh();
			AssertBounds(45,35,110,70);
			frame.ScrollHandle(false);
			frame.Refresh();
			AssertBounds(50,40,100,60);
		}

		[Fact]
		public void ScaleIsRefusedAtTheEdgeUnderTheMinimumAndDuringAHandleDrag()
		{
			// At (0,0) growing is refused, at 30x30 shrinking is refused, and a pressed handle
			// blocks scaling.
			Set(0,0,100,60);
			frame.ScrollHandle(true);
			frame.Refresh();
			AssertBounds(0,0,100,60);
			Set(50,40,30,30);
			frame.ScrollHandle(false);
			frame.Refresh();
			AssertBounds(50,40,30,30);
			Raise(Handle(7),"OnMouseDown",Mouse(new Point(3,3)));
			frame.ScrollHandle(true);
			frame.Refresh();
			AssertBounds(50,40,30,30);
			Assert.Equal(0,resizes);
		}

		[Fact]
		public void ParentRoutesADragFromTheHole()
		{
			// Parent point (100,70) is frame point (50,30), inside the hole, so the parent's
			// handlers carry the drag; a later move with no press changes nothing.
			Drag(parent,new Point(100,70),new Point(130,90));
			AssertBounds(80,60,100,60);
			Cursor.Position=parent.PointToScreen(new Point(200,200));
			frame.parentMouseMove(Mouse(new Point(200,200)));
			frame.Refresh();
			AssertBounds(80,60,100,60);
		}

		[Fact]
		public void ParentCarriesOnADragThatLeavesTheFrame()
		{
			Cursor.Position=frame.PointToScreen(new Point(4,30));
			Raise(frame,"OnMouseDown",Mouse(new Point(4,30)));
			Cursor.Position=parent.PointToScreen(new Point(20,20));
			Raise(parent,"OnMouseMove",Mouse(new Point(20,20)));
			frame.Refresh();
			// Keeping the grab offset (4,30) under parent point (20,20) gives (16,-10), which is
			// clamped to a top of 0.
			AssertBounds(16,0,100,60);
		}

		[Fact]
		public void ClickWithinRegionOnlyForALeftPressInsideTheFrame()
		{
			Assert.True(frame.isClickWithinRegion(Mouse(new Point(100,70))));
			Assert.False(frame.isClickWithinRegion(Mouse(new Point(20,20))));
			Assert.False(frame.isClickWithinRegion(new MouseEventArgs(MouseButtons.Right,1,100,70,0)));
		}

		[Fact]
		public void MoveResizeAndScaleRaiseTheirEvents()
		{
			int moved=0, sized=0;
			frame.LocationChanged+=delegate{moved++;};
			frame.SizeChanged+=delegate{sized++;};
			Drag(frame,new Point(4,30),new Point(34,50));
			// A bottom-right handle drag raises both ControlMove and ControlResize, and
			// ScrollHandle raises both before any paint. LocationChanged fires only on real moves,
			// so it ends at 2.
			Assert.Equal(new int[]{1,0},new int[]{moves,resizes});
			DragHandle(7,10,10);
			Assert.Equal(new int[]{2,1},new int[]{moves,resizes});
			frame.ScrollHandle(true);
			Assert.Equal(new int[]{3,2},new int[]{moves,resizes});
			frame.Refresh();
			Assert.Equal(new int[]{2,2},new int[]{moved,sized});
		}
	}
}
