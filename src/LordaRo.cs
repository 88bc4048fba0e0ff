/*
 * A rectangular selection frame that the user moves by dragging its border and resizes with eight
 * small handle labels or the mouse wheel, kept inside the parent's client area and above a minimum
 * size. Input handlers only compute pending bounds into update_location and update_size and
 * invalidate; OnPaint then calls updateControl, which enforces the aspect ratio, rebuilds the
 * window region as a border ring plus handles, and applies the bounds. The Location and Size
 * overrides copy the actual bounds back into the pending fields. When a parent forwards its mouse
 * events through the parent* methods, presses inside the hollow interior, which the region
 * excludes, can still drag the frame.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Runtime.CompilerServices;

using RendaRa.Properties;

namespace RendaRa
{
	public class LordaRo : UserControl
	{
		#region Private Members
		/// <summary>
		/// Width divided by height, used only while AspectRatio is true; a value of 2 makes a
		/// 200-wide frame 100 tall.
		/// </summary>
		private double _aspect_ratio=1;
		private bool _aspect_ratio_flag = false;
		private const int no_of_label=8;
		private bool _toolTip_flag=true;
		private int _border_width=2;
		/// <summary>
		/// Pixels the cursor must travel from the grab point, on either axis, before a border drag
		/// moves the frame.
		/// </summary>
		private int _move_granularity=3;
		/// <summary>
		/// Size of each handle label; it also insets the drawn outline by half a handle and sets
		/// the minimum frame size in initControl.
		/// </summary>
		private Size _resize_label_size=new Size(6,6);
		/// <summary>
		/// Index of the handle being dragged, or -1 when none; while set, wheel input and forwarded
		/// parent input are ignored.
		/// </summary>
		private int current_label_index=-1;
		/// <summary>
		/// Pixels added to or removed from each axis per wheel step.
		/// </summary>
		private int _wheel_delta=10;
		/// <summary>
		/// Indexed by handle: 0..7 are the drag labels (see _label_corner in updateControl), 8 is
		/// wheel-grow and 9 is wheel-shrink. A location coefficient is the share of the size change
		/// by which the origin shifts.
		/// </summary>
		PointF[] location_coefficient=new PointF[10];
		/// <summary>
		/// Multiplier turning a mouse delta into a size change per handle; -1 on an axis means
		/// moving left or up grows that axis.
		/// </summary>
		SizeF[] size_coefficient=new SizeF[10];
		/// <summary>
		/// Pending bounds written by the input handlers and applied by updateControl on the next
		/// paint.
		/// </summary>
		Point update_location=new Point();
		Size update_size=new Size();
		private IContainer components;
		private ToolTip toolTip1;

		Label[] labels;
		/// <summary>
		/// Smallest accepted size, recomputed by initControl on every paint.
		/// </summary>
		private Size minimum_size;
		/// <summary>
		/// The parent's client area, refreshed on every paint; candidate bounds are accepted only
		/// if both their corners lie in it.
		/// </summary>
		private RectangleF boundary_rect ;
		/// <summary>
		/// Screen position from which the next handle-drag delta is measured.
		/// </summary>
		private PointF last_cursor_position;
		/// <summary>
		/// Where inside the handle label the press happened, in label coordinates.
		/// </summary>
		private PointF label_cursor_position;

		/// <summary>
		/// Cursor saved by parentMouseMove before switching to SizeAll and restored when the
		/// pointer leaves the frame.
		/// </summary>
		private Cursor move_cursor;
		/// <summary>
		/// Grab point of a border drag in control coordinates; the frame's origin is kept this far
		/// from the cursor.
		/// </summary>
		private Point move_location;
		private bool move_flag=false;
		#endregion
		
		
		#region Public Members		
		[Browsable(true)]
			public double AspectRatioValue
		{
			get{return _aspect_ratio;}
			// Invalidating makes updateControl re-derive the size from the new ratio on the next
			// paint.
			set{_aspect_ratio=value;this.Invalidate();}
		}
		[Browsable(true)]
			public bool AspectRatio
		{
			get {return _aspect_ratio_flag;}
			set {_aspect_ratio_flag=value;this.Invalidate();}
		}
		[Browsable(true)]
			public bool ToolTipInfo
		{
			get {return _toolTip_flag;}
			set {_toolTip_flag=value;this.Invalidate();}
		}
		[Browsable(true)]
			public int BorderWidth
		{
			get{return _border_width;}
			set{_border_width=value;this.Invalidate();}
		}
		/// <summary>
		/// Read on the next drag, so no repaint is needed.
		/// </summary>
		[Browsable(true)]
			public int Granularity
		{
			get {return  _move_granularity;}
			set {_move_granularity=value;}
		}
		[Browsable(true)]
			public int WheelDelta
		{
			get {return _wheel_delta;}
			set{_wheel_delta=value;}
		}
		/// <summary>
		/// Sets both colors because painting fills with ForeColor and the color-change handlers
		/// force BackColor to match it.
		/// </summary>
		[Browsable(true)]
			public Color ControlColor
		{
			get {return base.BackColor;}
			set {base.BackColor =value; base.ForeColor=value;}
		}
		#endregion

		#region Events Declaration
		[Browsable(true)]
			public event EventHandler ControlMove;
		[Browsable(true)]
			public event EventHandler ControlResize;
		#endregion
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// LordaRo
			// 
			this.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
			this.Name = "LordaRo";
            this.Load +=new EventHandler(CropControl_Load);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CropControl_MouseDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.CropControl_MouseMove);
			this.ForeColorChanged += new System.EventHandler(this.CropControl_ForeColorChanged);
			this.BackColorChanged += new System.EventHandler(this.CropControl_BackColorChanged);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CropControl_MouseUp);
			this.ResumeLayout( false );

		}
		#endregion
		/// <summary>
		/// Fills the coefficient tables. A left or top handle has size coefficient -1 on that axis
		/// and location coefficient -1, so dragging it left by 5 grows the width by 5 and shifts
		/// the origin left by 5; right and bottom handles leave the origin fixed.
		/// </summary>
		public LordaRo()
		{
			InitializeComponent();
			// Starts with the background equal to the foreground, the color OnPaint fills with.
			base.BackColor=base.ForeColor;
			this.Cursor=Cursors.SizeAll;
			size_coefficient[0]=new Size(-1,-1);
			location_coefficient[0]=new Point(-1,-1);
			size_coefficient[1]=new Size(0,-1);
			location_coefficient[1]=new Point(0,-1);
			size_coefficient[2]=new Size(1,-1);
			location_coefficient[2]=new Point(0,-1);
			size_coefficient[3]=new Size(-1,0);
			location_coefficient[3]=new Point(-1,0);
			size_coefficient[4]=new Size(1,0);
			location_coefficient[4]=new Point(0,0);
			size_coefficient[5]=new Size(-1,1);
			location_coefficient[5]=new Point(-1,0);
			size_coefficient[6]=new Size(0,1);
			location_coefficient[6]=new Point(0,0);
			size_coefficient[7]=new Size(1,1);
			location_coefficient[7]=new Point(0,0);
			// Wheel grow and shrink move the origin by half the size change so the centre stays
			// put: +10 on each axis shifts the origin by -5.
			size_coefficient[8]=new Size(1,1);
			location_coefficient[8]=new PointF(-1f/2f,-1f/2f);
			size_coefficient[9]=new Size(-1,-1);
			location_coefficient[9]=new PointF(-1f/2f,-1f/2f);
		}

        #region Private Function
		/// <summary>
		/// Keeps the pending bounds in step with bounds set from outside, so the next paint does
		/// not restore stale values.
		/// </summary>
		protected override void OnLocationChanged(EventArgs e)
		{
			update_location=this.Location;
			update_size=this.Size;
			base.OnLocationChanged(e);
		}
		protected override void OnSizeChanged(EventArgs e)
		{
			update_location=this.Location;
			update_size=this.Size;
			base.OnSizeChanged(e);
		}

		/// <summary>
		/// Turns a mouse delta for a handle into candidate bounds through the coefficient tables
		/// and returns true only if they fit in boundary_rect and meet minimum_size. The out
		/// parameters are filled even when it returns false.
		/// </summary>
		private bool calculate_newDimension(int label_index, PointF mouse_delta, ref PointF final_location, ref SizeF final_size)
		{
			SizeF _newsize=new SizeF(this.Width,this.Height);
			PointF _newlocation=new PointF(0,0);
			SizeF _deltasize=new SizeF(0,0);
			PointF _location_coefficient=location_coefficient[label_index];
			SizeF _size_coefficient=size_coefficient[label_index];
			// Truncation toward zero drops fractions, so a delta of 2.7 counts as 2.
			_deltasize.Width=(int)(mouse_delta.X*_size_coefficient.Width );
			_deltasize.Height=(int)(mouse_delta.Y*_size_coefficient.Height);
			// The axis with the larger change drives and the other follows the ratio, ties going
			// to width. At ratio 2, 200x100 with change (10,2) becomes 210x105 and the height
			// change becomes 5.
			if(AspectRatio==true)
			{
				if(Math.Abs(_deltasize.Width) >=Math.Abs(_deltasize.Height))
				{
					_newsize.Width+=_deltasize.Width;
					_newsize.Height=(int)(_newsize.Width/AspectRatioValue);
					_deltasize.Height=_newsize.Height -this.Height; 
				}
				else if(Math.Abs(_deltasize.Width) < Math.Abs(_deltasize.Height))
				{
					_newsize.Height+=_deltasize.Height;
					_newsize.Width =(int)(_newsize.Height*AspectRatioValue);
					_deltasize.Width=_newsize.Width -this.Width; 
				}
				// Middle handles on the top and bottom edges grow horizontally about the centre,
				// and those on the side edges grow vertically, since the ratio makes the other
				// axis change too.
				if(label_index==1 || label_index==6)
					_location_coefficient.X=-0.5F;
				if(label_index==3 || label_index==4)
					_location_coefficient.Y=-0.5F;
			}
			_newlocation.X=(int)(_deltasize.Width *_location_coefficient.X);
			_newlocation.Y=(int)(_deltasize.Height*_location_coefficient.Y);
			final_location=new PointF(Location.X+_newlocation.X,Location.Y+_newlocation.Y);
			final_size=new SizeF(Width+_deltasize.Width,Height+_deltasize.Height);
			// The far corner is tested at size minus one because Contains excludes the right and
			// bottom edges.
			if(boundary_rect.Contains(final_location) &&
				boundary_rect.Contains(new PointF(final_location.X+final_size.Width -1,final_location.Y+final_size.Height -1)))
			{
				if(final_size.Width >=minimum_size.Width && final_size.Height >=minimum_size.Height)
					return true;
				else
					return false;
			}
			else
				return false;
		}
		/// <summary>
		/// Handle drag: measures the cursor move since the last accepted step. If the full move is
		/// rejected, it shrinks each nonzero component by one toward zero and retries, so the frame
		/// stops at the last step that fits.
		/// </summary>
		private void Label_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(current_label_index!=-1)
			{
				PointF _current_position=Cursor.Position;
				PointF mouse_delta=new PointF(_current_position.X-last_cursor_position.X,
					_current_position.Y-last_cursor_position.Y);
				PointF final_location=new PointF();SizeF final_size=new SizeF();
				SizeF _deltasize=new SizeF(0,0);
				SizeF _size_coefficient=size_coefficient[current_label_index];
				if(mouse_delta==new PointF(0,0))
					return;
				_deltasize.Width=(int)(mouse_delta.X*_size_coefficient.Width );
				_deltasize.Height=(int)(mouse_delta.Y*_size_coefficient.Height);
				// Moves under 3 pixels on both axes are ignored; the reference point is not
				// updated, so small moves add up.
				if(Math.Abs(_deltasize.Width)<3 && Math.Abs(_deltasize.Height) <3)
					return;
			
				while(true)
				{
					bool _accept_flag=calculate_newDimension(current_label_index,mouse_delta,ref final_location, ref final_size);
					if(_accept_flag)
					{
						update_location=new Point((int)final_location.X,(int)final_location.Y);
						update_size=new Size((int)final_size.Width,(int)final_size.Height);
						this.Invalidate();
						OnControlMove(EventArgs.Empty);
						OnControlResize(EventArgs.Empty);
						// Places the cursor at the grab offset inside the handle label as it
						// stands now and takes that as the next reference.
						Cursor.Position=
						labels[current_label_index].PointToScreen(new Point((int)label_cursor_position.X,
						(int)label_cursor_position.Y));
						//note refresh point
						last_cursor_position=Cursor.Position;
						break;
					}
					else
					{
						// When nothing fits, the bounds and the reference point are left
						// unchanged.
						if(mouse_delta.X==0 && mouse_delta.Y==0)
							break;
						if(mouse_delta.X >0)
							mouse_delta.X-=1;
						else if(mouse_delta.X<0)
							mouse_delta.X+=1;
						if(mouse_delta.Y >0)
							mouse_delta.Y-=1;
						else if(mouse_delta.Y<0)
							mouse_delta.Y+=1;
						final_location=new PointF(0,0);
						final_size=new SizeF(0,0);
					}
				}
			}
		}
		private void Label_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Label _source=(Label)sender;
			// Tag holds the handle index assigned in updateControl.
			current_label_index=(int)_source.Tag;
			last_cursor_position=Cursor.Position;
			label_cursor_position=e.Location;
		}
		private void Label_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			current_label_index=-1;
		}
		#endregion
		/// <summary>
		/// Grows or shrinks the frame by WheelDelta on each axis about its centre, using
		/// coefficient slots 8 and 9. With 10, a 200x100 frame at (50,50) grows to 210x110 at
		/// (45,45). A rejected step changes nothing, and there is no retry.
		/// </summary>
		public void ScrollHandle(bool increase_flag)
		{
			int _scroll_multiplier=1;
			if(increase_flag==false)
				_scroll_multiplier=-1;
			int label_index=-1;
			if(current_label_index!=-1)
				return;
			PointF mouse_delta, final_location;
			final_location=new PointF(0,0);
			SizeF final_size=new SizeF(0,0);
			bool _accept_flag=false;
			if(_scroll_multiplier>0)
			{
				label_index=no_of_label;
				mouse_delta=new PointF(WheelDelta,WheelDelta);
				_accept_flag=calculate_newDimension(label_index,mouse_delta,ref final_location, ref final_size);
			}
			else if(_scroll_multiplier<0)
			{
				label_index=no_of_label+1;
				mouse_delta=new PointF(WheelDelta,WheelDelta);
				_accept_flag=calculate_newDimension(label_index,mouse_delta,ref final_location, ref final_size);
			}
			if(_accept_flag)
			{
				update_location=new Point((int)final_location.X,(int)final_location.Y);
				update_size=new Size((int)final_size.Width,(int)final_size.Height);
				this.Invalidate();
				OnControlResize(EventArgs.Empty);
				OnControlMove(EventArgs.Empty);
			}
		}
		/// <summary>
		/// A zero delta counts as a shrink.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			if(e.Delta > 0)
				ScrollHandle(true);
			else
				ScrollHandle(false);
			base.OnMouseWheel (e);
		}
		/// <summary>
		/// Border drag: the target origin is the cursor in parent client coordinates minus the grab
		/// point, clamped to the parent's client area.
		/// </summary>
		private void CropControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(move_flag)
			{
				Point _mouse_position_viewPort=Parent.PointToClient(Cursor.Position);
				int _delta_x=e.X-move_location.X;
				int _delta_y=e.Y-move_location.Y;
				if(Math.Abs(_delta_x) >Granularity || Math.Abs(_delta_y) > Granularity)
				{
					Point _mouse_position=new Point();
					_mouse_position.X=_mouse_position_viewPort.X-move_location.X;
					_mouse_position.Y=_mouse_position_viewPort.Y-move_location.Y;
					if(_mouse_position.X<0)
						_mouse_position=new Point(0,_mouse_position.Y);
					if(_mouse_position.Y<0)
						_mouse_position=new Point(_mouse_position.X,0);
					if(Parent!=null)
					{
						if(_mouse_position.X>Parent.ClientSize.Width-Width)
							_mouse_position=new Point(Parent.ClientSize.Width-Width,_mouse_position.Y);
						if(_mouse_position.Y>Parent.ClientSize.Height-Height)
							_mouse_position=new Point(_mouse_position.X,Parent.ClientSize.Height-Height);
					}
					// If the full position does not fit, only the horizontal part is kept, then
					// only the vertical part; otherwise the pending location stays as it was.
					if(boundary_rect.Contains(_mouse_position)==true &&
						boundary_rect.Contains(new PointF(_mouse_position.X+Size.Width-1,_mouse_position.Y+Size.Height-1))==true)
					{
						update_location=_mouse_position;
						update_size=Size;
					}
					else if(boundary_rect.Contains(new Point(_mouse_position.X,Location.Y))==true &&
						boundary_rect.Contains(new PointF(_mouse_position.X+Size.Width-1,Location.Y+Size.Height-1))==true)
					{
						update_location=new Point(_mouse_position.X,Location.Y);
						update_size=Size;
					}
					else if(boundary_rect.Contains(new Point(Location.X,_mouse_position.Y))==true&&
						boundary_rect.Contains(new PointF(Location.X+Size.Width-1,_mouse_position.Y+Size.Height-1))==true)
					{
						update_location=new Point(Location.X,_mouse_position.Y);
						update_size=Size;
					}
					// The move event fires only when the pending location differs from the current
					// one.
					if(Location!=update_location)
					{
						this.Invalidate();
						OnControlMove(EventArgs.Empty);
					}
				}
			}
		}

		private void CropControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			move_flag=true;
			move_location=e.Location;
		}
		private void CropControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			move_flag=false;
		}
		/// <summary>
		/// Left empty because OnPaint fills the whole client area and output is clipped to the
		/// window region.
		/// </summary>
		protected override void OnPaintBackground (PaintEventArgs pevent)
		{
		}
		private void user_paint(Graphics g)
		{
            
			using(SolidBrush _color_brush=new SolidBrush(ForeColor))
				g.FillRectangle(_color_brush, ClientRectangle);
		}
		/// <summary>
		/// Applies pending bounds and rebuilds the region before filling, so each paint reflects
		/// the latest input.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			updateControl();
			user_paint(e.Graphics);
		}
		
		protected virtual void OnControlMove(EventArgs e)
		{
			if(ControlMove!=null)
				ControlMove(this, e);
		}
		protected virtual void OnControlResize(EventArgs e)
		{
			if(ControlResize!=null)
				ControlResize(this, e);
		}

		/// <summary>
		/// Takes a mouse event in the parent's client coordinates and converts it to control
		/// coordinates by subtracting Location. ClientRectangle covers the hollow interior, so the
		/// pointer there counts as over the frame.
		/// </summary>
		public void parentMouseMove(MouseEventArgs e)
		{
			if(current_label_index==-1)
			{
				Point _location= new Point();
				_location.X=e.Location.X-Location.X;
				_location.Y=e.Location.Y-Location.Y;
				MouseEventArgs _mouse_position=new MouseEventArgs
					(e.Button,e.Clicks,_location.X,_location.Y,e.Delta);
				if(ClientRectangle.Contains(_location)==true || move_flag ==true)
				{
					move_cursor=Cursor;
					Cursor=Cursors.SizeAll;
					if(e.Button==MouseButtons.Left)
						CropControl_MouseMove(this,_mouse_position);
				}
				else
					Cursor=move_cursor;
			}
		}

		/// <summary>
		/// Ends a border drag on a left-button release, unless a handle drag is active.
		/// </summary>
		public void parentMouseUp(MouseEventArgs e)
		{
			if(current_label_index==-1)
			{
				if(e.Button==MouseButtons.Left)
				{
					MouseEventArgs _mouse_position=new MouseEventArgs
						(e.Button,e.Clicks,0,0,e.Delta);
					CropControl_MouseUp(this,_mouse_position);
				}
			}
		}
		/// <summary>
		/// Starts a border drag only when a left press falls inside the frame's rectangle.
		/// </summary>
		public void parentMouseDown(MouseEventArgs e)
		{
			if(current_label_index==-1)
			{
				if(e.Button==MouseButtons.Left)
				{
					Point _location= new Point();
					_location.X=e.Location.X-Location.X;
					_location.Y=e.Location.Y-Location.Y;
					MouseEventArgs _mouse_position=new MouseEventArgs
						(e.Button,e.Clicks,_location.X,_location.Y,e.Delta);
					if(ClientRectangle.Contains(_location)==true )
						CropControl_MouseDown(this,_mouse_position);
				}
			}
		}

		/// <summary>
		/// Same rectangle test as parentMouseDown, without starting a drag.
		/// </summary>
		public bool isClickWithinRegion(MouseEventArgs e)
		{
			if(current_label_index==-1)
			{
				if(e.Button==MouseButtons.Left)
				{
					Point _location= new Point();
					_location.X=e.Location.X-Location.X;
					_location.Y=e.Location.Y-Location.Y;
					if(ClientRectangle.Contains(_location)==true )
						return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Both color handlers keep BackColor equal to ForeColor; setting the same value again
		/// raises no further change event.
		/// </summary>
		private void CropControl_ForeColorChanged(object sender, System.EventArgs e)
		{
			BackColor=ForeColor;
			Invalidate();
		}

		private void CropControl_BackColorChanged(object sender, System.EventArgs e)
		{
			BackColor=ForeColor;
			Invalidate();
		}

		
		/// <summary>
		/// Sets minimum_size and, in aspect mode, corrects the pending size. With a ratio above 1
		/// it keeps the height, so 200x150 at ratio 2 becomes 300x150; otherwise it keeps the
		/// width.
		/// </summary>
		void initControl()
		{

			if(AspectRatio==true)
			{
				if(AspectRatioValue!=(double)update_size.Width/update_size.Height)
				{
					if(AspectRatioValue>1)
					{
						update_size=new Size((int)(update_size.Height *AspectRatioValue), update_size.Height);
						// The short side's minimum is 3 handles plus 10, which is 28 with 6-pixel
						// handles; ratio 2 gives 56x28.
						minimum_size=new Size(0,3*_resize_label_size.Height+10);
						minimum_size=new Size((int)(minimum_size.Height * AspectRatioValue),minimum_size.Height);
					}
					else
					{
						update_size=new Size(update_size.Width, (int)(update_size.Width /AspectRatioValue));
						minimum_size=new Size(3*_resize_label_size.Width+10, 0);
						minimum_size=new Size(minimum_size.Width,(int)(minimum_size.Width / AspectRatioValue));
					}
				}
				else
				{
					if(AspectRatioValue>1)
					{
						minimum_size=new Size(0,3*_resize_label_size.Height+10);
						minimum_size=new Size((int)(minimum_size.Height * AspectRatioValue),minimum_size.Height);
					}
					else
					{
						minimum_size=new Size(3*_resize_label_size.Width+10, 0);
						minimum_size=new Size(minimum_size.Width,(int)(minimum_size.Width / AspectRatioValue));
					}
				}
			}
			else
				minimum_size=new Size(3*_resize_label_size.Width+10,3*_resize_label_size.Height+10);
		}
		
		/// <summary>
		/// Applies the pending bounds: positions the handles, builds the window region and sets
		/// Location and Size, which the overrides copy back into the pending fields. It reads
		/// Parent, so it needs the control to be parented.
		/// </summary>
		void updateControl()
		{
			initControl();
			int _width=update_size.Width;
			int _height=update_size.Height;
			int _x=update_location.X;
			int _y=update_location.Y;
			// Bounds are the parent's client area starting at (0,0), matching the child coordinates
			// in which Location is expressed.
			boundary_rect=new Rectangle(0,0,Parent.ClientSize.Width, Parent.ClientSize.Height);
			// Handle order: 0-2 along the top from left to right, 3 and 4 at the middle of the
			// left and right edges, 5-7 along the bottom.
			Point[] _label_corner=new Point[no_of_label];
			_label_corner[0]=new Point(0,0);
			_label_corner[1]=new Point((_width-_resize_label_size.Width)/2,0);
			_label_corner[2]=new Point(_width-_resize_label_size.Width,0);
			_label_corner[3]=new Point(0,(_height-_resize_label_size.Height)/2);
			_label_corner[4]=new Point(_width-_resize_label_size.Width,(_height-_resize_label_size.Height)/2);
			_label_corner[5]=new Point(0,_height-_resize_label_size.Height);
			_label_corner[6]=new Point((_width-_resize_label_size.Width)/2,_height-_resize_label_size.Height);
			_label_corner[7]=new Point(_width-_resize_label_size.Width,_height-_resize_label_size.Height);

			
			// The outline is inset by half a handle so the frame line runs through the handle
			// centres; for 200x100 with border 2 it is (3,3,194,94) and the hole is (5,5,190,90).
			Rectangle _outline_rectangle=new Rectangle(_resize_label_size.Width/2,
				_resize_label_size.Height/2,_width-_resize_label_size.Width,
				_height-_resize_label_size.Height);
			Rectangle _hole_rectangle=new Rectangle(_outline_rectangle.X+_border_width,
				_outline_rectangle.Y+_border_width,
				_outline_rectangle.Width-2*_border_width,_outline_rectangle.Height-2*_border_width);

			// The region is the ring between outline and hole plus each handle square, so only
			// those areas draw and receive mouse input.
			Region _control_region =new Region(_outline_rectangle);
			Region _hole_region=new Region(_hole_rectangle);

			_control_region.Exclude(_hole_region);
			_hole_region.Dispose();
			
			// Labels are created once, with their index in Tag and a matching resize cursor, then
			// only repositioned on later paints.
			if(labels==null)
				labels=new Label[no_of_label];
			Cursor[] _cursor=new Cursor[]{Cursors.SizeNWSE,Cursors.SizeNS,Cursors.SizeNESW,
				Cursors.SizeWE,Cursors.SizeWE,Cursors.SizeNESW,Cursors.SizeNS,Cursors.SizeNWSE};
			for(int i=0;i<no_of_label;i++)
			{
				Rectangle _label_rectangle=new Rectangle(_label_corner[i],_resize_label_size);
				if(labels[i]==null)
				{
					labels[i]=new Label();
					labels[i].Location=_label_corner[i];
					labels[i].Name="Labels "+i;
					labels[i].Size=_resize_label_size;
					labels[i].TabIndex=0;
					labels[i].BackColor=Color.White;
					labels[i].ForeColor=Color.White;
					labels[i].MouseDown+= new System.Windows.Forms.MouseEventHandler(this.Label_MouseDown);
					labels[i].MouseUp+=new System.Windows.Forms.MouseEventHandler(this.Label_MouseUp);
					labels[i].MouseMove+=new System.Windows.Forms.MouseEventHandler(this.Label_MouseMove);
					labels[i].Tag=i;
					labels[i].Cursor=_cursor[i];
					Controls.Add(labels[i]);
					labels[i].BringToFront();
				}
				labels[i].Location=_label_rectangle.Location;
				Region _label_region=new Region(_label_rectangle);
				_control_region.Union(_label_region);
				_label_region.Dispose();
			}
			// The old region is disposed only after the new one is assigned.
			Region _old_region=Region;
			Region=_control_region;
			if(_old_region!=null)
				_old_region.Dispose();
			using(Graphics _graphics=CreateGraphics())
				_graphics.Clip=_control_region;

			Location=new Point(_x,_y);
			Size=new Size(_width,_height);
			// When enabled, the tooltip text starts with the current location.
			if(_toolTip_flag==true)
			{
				toolTip1.SetToolTip(this,Location + "  This is a demo version. Visit Http://www.demo-vendor.example");
				toolTip1.Active=true;
			}
			else
				toolTip1.Active=false;
		}
		/// <summary>
		/// Shows a message box every time the control loads.
		/// </summary>
		private void CropControl_Load(object sender, System.EventArgs e)
		{
			MessageBox.Show("This is a demo version. Visit Http://www.demo-vendor.example","LordaRo Demo");
		}

		/// <summary>
		/// Sets the pending bounds directly, with no bounds or minimum checks; they take effect on
		/// the next paint, where aspect mode may still adjust the size. No move or resize event is
		/// raised.
		/// </summary>
		public void updateSizeAndLocation(int _x,int _y,int _width,int _height)
		{
			update_location.X=_x;
			update_location.Y=_y;
			update_size.Width=_width;
			update_size.Height=_height;
			this.Invalidate();

		}
	}	
}
