/*
 * Holds two WPF dependency properties, HasShadow (true by default) and ShadowSize (0.0 by
 * default), so both can be set from styles, templates or bindings; the class has no other members.
 */
namespace VideoDownloader.CustomControls
{
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>Decorator around a NonRectWindow's content that leaves room for its shadow.</summary>
	public class ShadowChrome : Decorator
	{
		public static readonly DependencyProperty HasShadowProperty =
			DependencyProperty.Register("HasShadow", typeof(bool), typeof(ShadowChrome), new PropertyMetadata(true));

		public static readonly DependencyProperty ShadowSizeProperty =
			DependencyProperty.Register("ShadowSize", typeof(double), typeof(ShadowChrome), new PropertyMetadata(0.0));

		/// <summary>
		/// The wrappers only pass values to the property system, so anything set through a style or
		/// binding is read here too.
		/// </summary>
		public bool HasShadow
		{
			get { return (bool)GetValue(HasShadowProperty); }
			set { SetValue(HasShadowProperty, value); }
		}

		public double ShadowSize
		{
			get { return (double)GetValue(ShadowSizeProperty); }
			set { SetValue(ShadowSizeProperty, value); }
		}
	}
}
