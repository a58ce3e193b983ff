/*
 * Draws the insertion marker shown while dragging over an item: a gray line along one edge of the
 * adorned element, pushed out by its margins, with a small filled triangle at each end pointing
 * inward. The static constructor builds one shared frozen pen and two frozen triangle geometries.
 * Each instance records the orientation and which half is hovered, registers with the given
 * adorner layer and ignores hit testing. OnRender gets the line ends from
 * CalculateStartAndEndPoint and draws through DrawTriangle. Derived classes replace OnRender while
 * reusing the protected helpers, Create is the public factory and Detach removes the marker.
 */
namespace EvdaZa
{
	using EvdaZa.Diagnostics;
	using System;
	using System.Windows;
	using System.Windows.Documents;
	using System.Windows.Media;

	/// <summary>
	/// This class shows the feedback regarding the drag over action.
	/// It will show where the item will be inserted.
	/// </summary>
	public class InsertionAdorner : Adorner
	{
		/// <summary>
		/// Fixed at construction; IsInFirstHalf, by contrast, has a public setter, and nothing here
		/// invalidates the visual when it changes.
		/// </summary>
		private bool isSeparatorHorizontal;

		private AdornerLayer adornerLayer;

		/// <summary>
		/// Shared by all instances; its brush also fills the triangles.
		/// </summary>
		private static Pen grayPen;

		/// <summary>
		/// A wedge whose base sits on the origin and points along +X; DrawTriangle moves and
		/// rotates it into place.
		/// </summary>
		private static PathGeometry triangle;

		/// <summary>
		/// A right triangle with its right angle at the origin, used by derived renderers to mark
		/// corners.
		/// </summary>
		private static PathGeometry halfTriangle;

		#region Properties

		/// <summary>
		/// Gets a value indicating whether gets or sets if the feedback separator will be horizontal or vertical.
		/// </summary>
		protected bool IsSeparatorHorizontal
		{
			get
			{
				return this.isSeparatorHorizontal;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether gets or sets if we are working on the superior half of the item or on the inferior one.
		/// </summary>
		public bool IsInFirstHalf { get; set;}

		/// <summary>
		/// Gets the value<see cref="Pen"/> that indicates the pen to be used to draw lines.
		/// </summary>
		protected static Pen GrayPen
		{
			get
			{
				return grayPen;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Static constructor
		/// </summary>
		static InsertionAdorner()
		{
			// Runs once per type, before first use, so every instance shares the same pen and
			// geometries.
			Trace.SetMark(typeof(InsertionAdorner).FullName + " (.cctor)");

			// We create a new pen.
			grayPen = new Pen(Brushes.Gray, 2);

			// We freeze to make it work with a better performance.
			grayPen.Freeze();

			// Rendering of the triangle...
			// Create the Line segments to be used
			LineSegment segment1 = new LineSegment(new Point(0, -5), false);
			segment1.Freeze();

			// Segments are unstroked (false) because the shapes are only ever filled, never
			// outlined.
			LineSegment segment2 = new LineSegment(new Point(0, 5), false);
			segment2.Freeze();

			// Creates the path
			PathFigure figure = new PathFigure();
			// Tip at (5,0) with the base running from (0,-5) to (0,5) gives a wedge 5 deep and 10
			// tall; filling closes the figure from the last point back to the start.
			figure.StartPoint = new Point(5, 0);
			figure.Segments.Add(segment1);
			figure.Segments.Add(segment2);
			figure.Freeze();

			triangle = new PathGeometry();
			triangle.Figures.Add(figure);
			triangle.Freeze();

			// We have another component to be rendered:
			LineSegment segment1Half = new LineSegment(new Point(0, 5), false);
			segment1Half.Freeze();

			LineSegment segment2Half = new LineSegment(new Point(0, 0), false);
			segment2Half.Freeze();

			// Creates the path
			PathFigure figureHalf = new PathFigure();
			// Points (5,0), (0,5) and (0,0) give legs of 5 along +X and +Y, so turning it by a
			// multiple of 90 degrees fits it into any corner.
			figureHalf.StartPoint = new Point(5, 0);
			figureHalf.Segments.Add(segment1Half);
			figureHalf.Segments.Add(segment2Half);
			figureHalf.Freeze();

			halfTriangle = new PathGeometry();
			halfTriangle.Figures.Add(figureHalf);
			halfTriangle.Freeze();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="InsertionAdorner"/> class.
		/// Constructor of the class.
		/// </summary>
		/// <param name="isSeparatorHorizontal">Value <see cref="bool"/> that indicates if the adorner separator is horizontal.</param>
		/// <param name="isInFirstHalf">Value <see cref="bool"/> that indicates if the position of the new item will be on the start of the item or the end.</param>
		/// <param name="adornedElement">Value <see cref="UIElement"/> that indicates the element under hovering.</param>
		/// <param name="adornerLayer">Value <see cref="AdornerLayer"/> that indicates the layer where we will render the value.</param>
		protected InsertionAdorner(
			bool isSeparatorHorizontal,
			bool isInFirstHalf,
			UIElement adornedElement,
			AdornerLayer adornerLayer)
			: base(adornedElement)
		{
			Trace.SetMark(this.GetType().FullName + " (.ctor)");

			this.isSeparatorHorizontal = isSeparatorHorizontal;
			// The separator orientation is fixed from here on, while IsInFirstHalf stays writable.
			this.IsInFirstHalf = isInFirstHalf;

			this.adornerLayer = adornerLayer;
			// Turned off so the marker does not take the hits meant for the elements beneath it
			// during the drag.
			this.IsHitTestVisible = false;

			// Registration happens in the constructor, so creating an instance shows it
			// immediately; a null layer throws here.
			this.adornerLayer.Add(this);
		}

		#endregion

		#region Static methods

		/// <summary>
		/// Creates a new instance of the <see cref="InsertionAdorner"/>.
		/// This is a factory to be used from the outside.
		/// </summary>
		/// <param name="isSeparatorHorizontal">Value <see cref="bool"/> that indicates if the adorner separator is horizontal.</param>
		/// <param name="isInFirstHalf">Value <see cref="bool"/> that indicates if the position of the new item will be on the start of the item or the end.</param>
		/// <param name="adornedElement">Value <see cref="UIElement"/> that indicates the element under hovering.</param>
		/// <param name="adornerLayer">Value <see cref="AdornerLayer"/> that indicates the layer where we will render the value.</param>
		/// <returns>A new instance of the class.</returns>
		public static InsertionAdorner Create(
			bool isSeparatorHorizontal,
			bool isInFirstHalf,
			UIElement adornedElement,
			AdornerLayer adornerLayer)
		{
			// Returns the base type so a derived factory with the same signature can hand back its
			// own subclass through the same type.
			return new InsertionAdorner(isSeparatorHorizontal, isInFirstHalf, adornedElement, adornerLayer);
		}
		#endregion

		/// <summary>
		/// Renders the content.
		/// It will draw the separators triangles.
		/// </summary>
		/// <param name="drawingContext">Value<see cref="DrawingContext"/> that indicates the drawing surface.</param>
		protected override void OnRender(DrawingContext drawingContext)
		{
			if (drawingContext == null)
			{
				throw new ArgumentNullException("drawingContext");
			}

			Point startPoint, endPoint;
			// The points are in the adorned element's own coordinates, so margins show up as
			// negative values or values beyond the render size.
			this.CalculateStartAndEndPoint(out startPoint, out endPoint);

			drawingContext.DrawLine(GrayPen, startPoint, endPoint);

			// Positive angles turn clockwise with Y pointing down, so horizontally 0 points right
			// from the left end and 180 points left from the right end. Vertically, 90 points down
			// from the top and -90 points up from the bottom, so both triangles face each other.
			if (this.isSeparatorHorizontal)
			{
				DrawTriangle(drawingContext, startPoint, 0);
				DrawTriangle(drawingContext, endPoint, 180);
			}
			else
			{
				DrawTriangle(drawingContext, startPoint, 90);
				DrawTriangle(drawingContext, endPoint, -90);
			}
		}

		/// <summary>
		/// Renders the triangles in the given places.
		/// </summary>
		/// <param name="drawingContext">Value<see cref="DrawingContext"/> that indicates the drawings surface.</param>
		/// <param name="origin">Value <see cref="Point"/> that indicates the place were we will render the triangle.</param>
		/// <param name="angle">Value <see cref="double"/> that indicates the angle.</param>
		protected static void DrawTriangle(DrawingContext drawingContext, Point origin, double angle)
		{
			if (drawingContext == null)
			{
				throw new ArgumentNullException("drawingContext");
			}

			// Translate is pushed before rotate, so the geometry turns about its own origin and
			// then moves to the given point; both pushes need their Pop, or later drawing stays
			// transformed.
			drawingContext.PushTransform(new TranslateTransform(origin.X, origin.Y));
			drawingContext.PushTransform(new RotateTransform(angle));
			// Fill only, with the pen's brush; no pen is passed, so there is no outline.
			drawingContext.DrawGeometry(GrayPen.Brush, null, triangle);
			drawingContext.Pop();
			drawingContext.Pop();
		}

		/// <summary>
		/// Renders a semi triangle with the indicated angle.
		/// </summary>
		/// <param name="drawingContext">Value<see cref="DrawingContext"/> that indicates the drawings surface.</param>
		/// <param name="origin">Value <see cref="Point"/> that indicates the corner of the rectangle.</param>
		/// <param name="angle">Value <see cref="double"/> that indicates the angle of the triangle.</param>
		protected static void DrawHalfTriangle(DrawingContext drawingContext, Point origin, double angle)
		{
			if (drawingContext == null)
			{
				throw new ArgumentNullException("drawingContext");
			}

			// Same push and pop order as DrawTriangle, applied to the half triangle.
			drawingContext.PushTransform(new TranslateTransform(origin.X, origin.Y));
			drawingContext.PushTransform(new RotateTransform(angle));
			drawingContext.DrawGeometry(GrayPen.Brush, null, halfTriangle);
			drawingContext.Pop();
			drawingContext.Pop();
		}

		/// <summary>
		/// Calculates a Value <see cref="Rect"/> that indicates the values that will be plintted.
		/// </summary>
		/// <returns>Value <see cref="Rect"/> that indicates the panel to be print.</returns>
		protected Rect CalculateRect()
		{
			// We get the total sizes
			double width = this.AdornedElement.RenderSize.Width;
			double height = this.AdornedElement.RenderSize.Height;

			// The rectangle starts at the element's top-left corner and ignores margins, unlike
			// CalculateStartAndEndPoint.
			return new Rect(0, 0, width, height);
		}

		/// <summary>
		/// Calculates the start and end point for both the lines and for the triangles
		/// that will be drawed inside this element. It use the margin information to calculate and
		/// it also uses the information about what half we are working in.
		/// </summary>
		/// <param name="startPoint">Value <see cref="Point"/> that contains the start point.</param>
		/// <param name="endPoint">Value <see cref="Point"/> that contains the end point.</param>
		private void CalculateStartAndEndPoint(out Point startPoint, out Point endPoint)
		{
			// Both points start at (0,0); every branch below then sets both coordinates from the
			// render size and the margins.
			startPoint = new Point();
			endPoint = new Point();

			// We get the total sizes
			double width = this.AdornedElement.RenderSize.Width;
			// Elements that are not FrameworkElements get zero margins.
			double height = this.AdornedElement.RenderSize.Height;

			// The margin is only available when the adorned element is a FrameworkElement.
			FrameworkElement frameworkElement = this.AdornedElement as FrameworkElement;

			// We get the Margin
			Thickness margin = frameworkElement != null ? frameworkElement.Margin : new Thickness(0);

			// We check what separator are we rendering...
			if (this.isSeparatorHorizontal)
			{
				// Is the orientation horizontal so the x coordinates can be obtained with total width.
				// We also need to deal with the adorned element margins.
				startPoint.X = -margin.Left;
				// Example: width 100, height 30, margin 4 on every side. The first half gives a
				// line from (-4,-4) to (104,-4), and the second half gives one from (-4,34) to
				// (104,34).
				endPoint.X = width + margin.Right;

				// Now we check if the gap will appear in the first half of the element or the
				// Second one.
				if (this.IsInFirstHalf)
				{
					// We need to put the line at the top.
					startPoint.Y = -margin.Top;
					endPoint.Y = -margin.Top;
				}
				else
				{
					// We need to put the line at the Bottom.
					startPoint.Y = height + margin.Bottom;
					endPoint.Y = height + margin.Bottom;
				}
			}
			else
			{
				// Is the orientation verical so the y coordinates can be obtained with abselute values.
				// We also need to deal with the adorned element margins.
				startPoint.Y = -margin.Top;
				// The vertical line runs from -margin.Top to height plus margin.Bottom; in the
				// first half X moves to minus the left margin, and in the second half it moves to
				// width plus the right margin.
				endPoint.Y = height + margin.Bottom;

				// Now we check if the gap will appear in the first half of the element or the
				// Second one.
				if (!this.IsInFirstHalf)
				{
					// We need to put the line at the right
					startPoint.X = width + margin.Right;
					endPoint.X = width + margin.Right;
				}
				else
				{
					// We need to put the line at the left
					startPoint.X = -margin.Left;
					endPoint.X = -margin.Left;
				}
			}
		}
		#region Public methods

		/// <summary>
		/// Removes this adorner from the <see cref="AdornerLayer"/>.
		/// </summary>
		public void Detach()
		{
			// Removes the adorner from the layer captured at construction.
			adornerLayer.Remove(this);
		}
		#endregion
	}
}
