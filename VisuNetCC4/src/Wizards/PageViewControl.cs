/*
 * A title bar control whose title text, icon geometry, icon brush, icon image and icon visibility
 * are dependency properties that bindings update two-way by default. Each property has a change
 * callback that passes the new value to the matching CLR setter, which raises PropertyChanged. As
 * a result, changes made through a binding or style, which bypass the CLR setter, still notify
 * listeners of this control. The title bar inside gets the control itself as its data context.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Core;

namespace VisuNetCC4.Wizards
{
	/// <summary>
	/// Interaction logic for PageViewControl.xaml
	/// </summary>
	public partial class PageViewControl : UserControl, INotifyPropertyChanged
	{
		/// <summary>
		/// No default value is given in the metadata, so TitleText starts as null until the
		/// constructor sets it.
		/// </summary>
		public static readonly DependencyProperty TitleTextProperty =
			DependencyProperty.Register("TitleText", typeof(string), typeof(PageViewControl),
				new FrameworkPropertyMetadata(TitleTextChanged) { BindsTwoWayByDefault = true });

		public static readonly DependencyProperty IconProperty =
			DependencyProperty.Register("Icon", typeof(Geometry), typeof(PageViewControl),
				new FrameworkPropertyMetadata(IconChanged) { BindsTwoWayByDefault = true });

		public static readonly DependencyProperty IconColorProperty =
			DependencyProperty.Register("IconColor", typeof(SolidColorBrush), typeof(PageViewControl),
				new FrameworkPropertyMetadata(IconColorChanged) { BindsTwoWayByDefault = true });

		public static readonly DependencyProperty IconImageProperty =
			DependencyProperty.Register("IconImage", typeof(ImageSource), typeof(PageViewControl),
				new FrameworkPropertyMetadata(IconImageChanged) { BindsTwoWayByDefault = true });

		/// <summary>
		/// With no default value in the metadata, ShowIcon starts as false.
		/// </summary>
		public static readonly DependencyProperty ShowIconProperty =
			DependencyProperty.Register("ShowIcon", typeof(bool), typeof(PageViewControl),
				new FrameworkPropertyMetadata(ShowIconChanged) { BindsTwoWayByDefault = true });

		public PageViewControl()
		{
			InitializeComponent();
			// The TitleBar's bindings resolve against this control's own properties rather than
			// the data context inherited from the page.
			this.TitleBar.DataContext = this;
			// Replaces the initial null with an empty string, so title bindings start with text.
			this.TitleText = string.Empty;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public string TitleText
		{
			get { return (string)GetValue(TitleTextProperty); }
			// The SetValue call runs TitleTextChanged, which calls this setter again with the same
			// value; WPF runs no callback for an unchanged value, so the loop ends there.
			set
			{
				SetValue(TitleTextProperty, value);
				this.RaisePropertyChanged("TitleText");
			}
		}

		public Geometry Icon
		{
			get { return (Geometry)GetValue(IconProperty); }
			set
			{
				SetValue(IconProperty, value);
				this.RaisePropertyChanged("Icon");
			}
		}

		public SolidColorBrush IconColor
		{
			get { return (SolidColorBrush)GetValue(IconColorProperty); }
			set
			{
				SetValue(IconColorProperty, value);
				this.RaisePropertyChanged("IconColor");
			}
		}

		public ImageSource IconImage
		{
			get { return (ImageSource)GetValue(IconImageProperty); }
			set
			{
				SetValue(IconImageProperty, value);
				this.RaisePropertyChanged("IconImage");
			}
		}

		public bool ShowIcon
		{
			get { return (bool)GetValue(ShowIconProperty); }
			set
			{
				SetValue(ShowIconProperty, value);
				this.RaisePropertyChanged("ShowIcon");
			}
		}

		/// <summary>
		/// This route raises PropertyChanged when TitleText changes through a binding, because that
		/// path never calls the CLR setter.
		/// </summary>
		private static void TitleTextChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			((PageViewControl)obj).TitleText = (string)e.NewValue;
		}

		private static void IconChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			((PageViewControl)obj).Icon = (Geometry)e.NewValue;
		}

		private static void IconColorChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			((PageViewControl)obj).IconColor = (SolidColorBrush)e.NewValue;
		}

		private static void IconImageChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			((PageViewControl)obj).IconImage = (ImageSource)e.NewValue;
		}

		private static void ShowIconChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			((PageViewControl)obj).ShowIcon = (bool)e.NewValue;
		}

		private void RaisePropertyChanged(string propertyName)
		{
			// Nothing happens when no handler is attached.
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
