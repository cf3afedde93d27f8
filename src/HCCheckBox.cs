/*
 * Defines a WPF CheckBox subclass that carries fourteen styling values as dependency properties:
 * an image for each of four interaction states in both the checked and the unchecked case, a brush
 * for each of the same four states, and the width and height of the image. The static field
 * initializers register every property when the type is first used. The static constructor then
 * points the default style key at this type, so WPF looks up a style keyed by HCCheckBox rather
 * than reusing the CheckBox one. The class adds no logic of its own, and the values only take
 * effect where a style or template binds them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace RECentral3_Installer {
    public class HCCheckBox : CheckBox {

        #region DependencyProperty

        /// <summary>
        /// Each image default is a single BitmapImage, built once during type initialization from a
        /// pack URI that names a resource compiled into the RECentral3_Installer assembly. That one
        /// instance is the default shared by every HCCheckBox that leaves the property unset.
        /// </summary>
        public static readonly DependencyProperty ImageCheckNormalProperty = DependencyProperty.Register("ImageCheckNormal", typeof(ImageSource), typeof(HCCheckBox), new PropertyMetadata(new BitmapImage(new Uri("pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/HCImage/installer_icon_checkbox_enable_n.png"))));
        public static readonly DependencyProperty ImageCheckFocusedProperty = DependencyProperty.Register("ImageCheckFocused", typeof(ImageSource), typeof(HCCheckBox), new PropertyMetadata(new BitmapImage(new Uri("pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/HCImage/installer_icon_checkbox_enable_m.png"))));
        public static readonly DependencyProperty ImageCheckPressedProperty = DependencyProperty.Register("ImageCheckPressed", typeof(ImageSource), typeof(HCCheckBox), new PropertyMetadata(new BitmapImage(new Uri("pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/HCImage/installer_icon_checkbox_enable_c.png"))));
        public static readonly DependencyProperty ImageCheckDisabledProperty = DependencyProperty.Register("ImageCheckDisabled", typeof(ImageSource), typeof(HCCheckBox), new PropertyMetadata(new BitmapImage(new Uri("pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/HCImage/installer_icon_checkbox_enable_d.png"))));

        /// <summary>
        /// The unchecked set mirrors the checked set state for state. Setting one of these eight
        /// properties on a control replaces only that state's image, and the other seven keep their
        /// defaults.
        /// </summary>
        public static readonly DependencyProperty ImageUnCheckNormalProperty = DependencyProperty.Register("ImageUnCheckNormal", typeof(ImageSource), typeof(HCCheckBox), new PropertyMetadata(new BitmapImage(new Uri("pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/HCImage/installer_icon_checkbox_disable_n.png"))));
        public static readonly DependencyProperty ImageUnCheckFocusedProperty = DependencyProperty.Register("ImageUnCheckFocused", typeof(ImageSource), typeof(HCCheckBox), new PropertyMetadata(new BitmapImage(new Uri("pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/HCImage/installer_icon_checkbox_disable_m.png"))));
        public static readonly DependencyProperty ImageUnCheckPressedProperty = DependencyProperty.Register("ImageUnCheckPressed", typeof(ImageSource), typeof(HCCheckBox), new PropertyMetadata(new BitmapImage(new Uri("pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/HCImage/installer_icon_checkbox_disable_c.png"))));
        public static readonly DependencyProperty ImageUnCheckDisabledProperty = DependencyProperty.Register("ImageUnCheckDisabled", typeof(ImageSource), typeof(HCCheckBox), new PropertyMetadata(new BitmapImage(new Uri("pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/HCImage/installer_icon_checkbox_disable_d.png"))));

        /// <summary>
        /// All four brushes default to White, so with defaults the colour does not change when the
        /// control is focused, pressed or disabled. A different brush has to be set for a state
        /// before that state looks different.
        /// </summary>
        public static readonly DependencyProperty ColorNormalProperty = DependencyProperty.Register("ColorNormal", typeof(Brush), typeof(HCCheckBox), new UIPropertyMetadata(Brushes.White));
        public static readonly DependencyProperty ColorFocusedProperty = DependencyProperty.Register("ColorFocused", typeof(Brush), typeof(HCCheckBox), new UIPropertyMetadata(Brushes.White));
        public static readonly DependencyProperty ColorPressedProperty = DependencyProperty.Register("ColorPressed", typeof(Brush), typeof(HCCheckBox), new UIPropertyMetadata(Brushes.White));
        public static readonly DependencyProperty ColorDisabledProperty = DependencyProperty.Register("ColorDisabled", typeof(Brush), typeof(HCCheckBox), new UIPropertyMetadata(Brushes.White));

        /// <summary>
        /// The default is written as 26.0 because Register checks that the default value matches
        /// the declared type, and an int 26 would throw during type initialization. Because the
        /// type is double, SetValue with null is rejected, so the getter's unboxing cast can never
        /// meet null.
        /// </summary>
        public static readonly DependencyProperty ImageWidthProperty = DependencyProperty.Register("ImageWidth", typeof(double), typeof(HCCheckBox), new UIPropertyMetadata(26.0));
        public static readonly DependencyProperty ImageHeightProperty = DependencyProperty.Register("ImageHeight", typeof(double), typeof(HCCheckBox), new UIPropertyMetadata(26.0));

        #endregion

        #region Property

        /// <summary>
        /// The wrappers only forward to GetValue and SetValue. XAML and bindings reach the value
        /// through the name passed to Register without calling these accessors, so any logic added
        /// here would be skipped, and the wrapper name must stay equal to the registered name.
        /// </summary>
        public double ImageWidth {
            get { return (double)GetValue(ImageWidthProperty); }
            set { SetValue(ImageWidthProperty, value); }
        }

        public double ImageHeight {
            get { return (double)GetValue(ImageHeightProperty); }
            set { SetValue(ImageHeightProperty, value); }
        }

        /// <summary>
        /// The `as` cast yields null instead of throwing. Because the property is typed
        /// ImageSource, a null here means null was stored explicitly, while an unset property
        /// returns the default bitmap.
        /// </summary>
        public ImageSource ImageCheckNormal {
            get { return GetValue(ImageCheckNormalProperty) as ImageSource; }
            set { SetValue(ImageCheckNormalProperty, value); }
        }
        public ImageSource ImageCheckFocused {
            get { return GetValue(ImageCheckFocusedProperty) as ImageSource; }
            set { SetValue(ImageCheckFocusedProperty, value); }
        }
        public ImageSource ImageCheckPressed {
            get { return GetValue(ImageCheckPressedProperty) as ImageSource; }
            set { SetValue(ImageCheckPressedProperty, value); }
        }
        public ImageSource ImageCheckDisabled {
            get { return GetValue(ImageCheckDisabledProperty) as ImageSource; }
            set { SetValue(ImageCheckDisabledProperty, value); }
        }

        public ImageSource ImageUnCheckNormal {
            get { return GetValue(ImageUnCheckNormalProperty) as ImageSource; }
            set { SetValue(ImageUnCheckNormalProperty, value); }
        }
        public ImageSource ImageUnCheckFocused {
            get { return GetValue(ImageUnCheckFocusedProperty) as ImageSource; }
            set { SetValue(ImageUnCheckFocusedProperty, value); }
        }
        public ImageSource ImageUnCheckPressed {
            get { return GetValue(ImageUnCheckPressedProperty) as ImageSource; }
            set { SetValue(ImageUnCheckPressedProperty, value); }
        }
        public ImageSource ImageUnCheckDisabled {
            get { return GetValue(ImageUnCheckDisabledProperty) as ImageSource; }
            set { SetValue(ImageUnCheckDisabledProperty, value); }
        }

        public Brush ColorNormal {
            // The direct cast returns null when null has been set locally, and it returns the
            // White default when nothing has been set.
            get { return (Brush)GetValue(ColorNormalProperty); }
            set { SetValue(ColorNormalProperty, value); }
        }

        public Brush ColorFocused {
            get { return (Brush)GetValue(ColorFocusedProperty); }
            set { SetValue(ColorFocusedProperty, value); }
        }

        public Brush ColorPressed {
            get { return (Brush)GetValue(ColorPressedProperty); }
            set { SetValue(ColorPressedProperty, value); }
        }

        public Brush ColorDisabled {
            get { return (Brush)GetValue(ColorDisabledProperty); }
            set { SetValue(ColorDisabledProperty, value); }
        }

        /// <summary>
        /// This runs after all the static field initializers, so every property above is already
        /// registered. Without this override the control would keep the CheckBox default style key
        /// and would be drawn with the CheckBox theme style, which knows nothing of these
        /// properties.
        /// </summary>
        static HCCheckBox() {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HCCheckBox), new FrameworkPropertyMetadata(typeof(HCCheckBox)));

        }
        #endregion
    }
}
