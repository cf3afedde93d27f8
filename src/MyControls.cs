/*
 * Defines two WPF button controls skinned by images and a width converter for multi-bindings.
 * HCToggleButton and MSNormalButton each register a dependency property for every pairing of state
 * (normal, focused, pressed, disabled) and slice (left, center, right), plus one brush per state.
 * The image properties default to images packed into the installer assembly, and the brushes
 * default to White. Neither class has drawing code: each static constructor points DefaultStyleKey
 * at its own type, so a style keyed by that type supplies the look. WidthConverter subtracts twice
 * a second value from a width, passes NaN through unchanged and never returns less than zero.
 */
using System;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls.Primitives;
using System.Globalization;

namespace RECentral3_Installer
{
    /// <summary>
    /// ToggleButton that only stores skin values as dependency properties, so XAML, styles and
    /// bindings can set them per instance. LeftStretch and RightStretch exist on this class only,
    /// not on MSNormalButton.
    /// </summary>
    public class HCToggleButton : ToggleButton
    {
        /// <summary>
        /// Property identifiers are assigned once in the static constructor before any instance
        /// exists. GetValue and SetValue use them as keys, and XAML and bindings find them through
        /// the registered name strings.
        /// </summary>
        public static readonly DependencyProperty ImageNormalLeftProperty;
        public static readonly DependencyProperty ImageNormalCenterProperty;
        public static readonly DependencyProperty ImageNormalRightProperty;

        public static readonly DependencyProperty ImageFocusedLeftProperty;
        public static readonly DependencyProperty ImageFocusedCenterProperty;
        public static readonly DependencyProperty ImageFocusedRightProperty;

        public static readonly DependencyProperty ImagePressedLeftProperty;
        public static readonly DependencyProperty ImagePressedCenterProperty;
        public static readonly DependencyProperty ImagePressedRightProperty;

        public static readonly DependencyProperty ImageDisabledLeftProperty;
        public static readonly DependencyProperty ImageDisabledCenterProperty;
        public static readonly DependencyProperty ImageDisabledRightProperty;

        /// <summary>
        /// One brush per visual state; this class contains nothing that selects between them, so
        /// the style keyed to this type has to.
        /// </summary>
        public static readonly DependencyProperty ColorNormalProperty;
        public static readonly DependencyProperty ColorFocusedProperty;
        public static readonly DependencyProperty ColorPressedProperty;
        public static readonly DependencyProperty ColorDisabledProperty;
        public static readonly DependencyProperty LeftStretchProperty;
        public static readonly DependencyProperty RightStretchProperty;

        /// <summary>
        /// Registration order matters only in that every identifier must be assigned before the
        /// style override at the end. The registered names must match the wrapper property names,
        /// or XAML setters and bindings that use the name will not find the property.
        /// </summary>
        static HCToggleButton()
        {
            // The BitmapImage built here becomes the default value for every instance that does
            // not set the property, so all such buttons share one image object. To give one button
            // a different image, set the property on it rather than changing this default.
            ImageNormalLeftProperty = DependencyProperty.Register("ImageNormalLeft", typeof(ImageSource), typeof(HCToggleButton), new PropertyMetadata(new BitmapImage(new Uri(@"pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/HCImage/component_btn_l_n.png"))));
            ImageNormalCenterProperty = DependencyProperty.Register("ImageNormalCenter", typeof(ImageSource), typeof(HCToggleButton), new PropertyMetadata(new BitmapImage(new Uri(@"pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/HCImage/component_btn_m_n.png"))));
            ImageNormalRightProperty = DependencyProperty.Register("ImageNormalRight", typeof(ImageSource), typeof(HCToggleButton), new PropertyMetadata(new BitmapImage(new Uri(@"pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/HCImage/component_btn_r_n.png"))));

            // Each state's three slices share one folder and file-name pattern and differ only in
            // the letters of the file name. Renaming or moving an image resource means editing the
            // matching string here, or that slot loses its default.
            ImageFocusedLeftProperty = DependencyProperty.Register("ImageFocusedLeft", typeof(ImageSource), typeof(HCToggleButton), new PropertyMetadata(new BitmapImage(new Uri(@"pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/HCImage/component_btn_l_m.png"))));
            ImageFocusedCenterProperty = DependencyProperty.Register("ImageFocusedCenter", typeof(ImageSource), typeof(HCToggleButton), new PropertyMetadata(new BitmapImage(new Uri(@"pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/HCImage/component_btn_m_m.png"))));
            ImageFocusedRightProperty = DependencyProperty.Register("ImageFocusedRight", typeof(ImageSource), typeof(HCToggleButton), new PropertyMetadata(new BitmapImage(new Uri(@"pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/HCImage/component_btn_r_m.png"))));

            ImagePressedLeftProperty = DependencyProperty.Register("ImagePressedLeft", typeof(ImageSource), typeof(HCToggleButton), new PropertyMetadata(new BitmapImage(new Uri(@"pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/HCImage/component_btn_l_c.png"))));
            ImagePressedCenterProperty = DependencyProperty.Register("ImagePressedCenter", typeof(ImageSource), typeof(HCToggleButton), new PropertyMetadata(new BitmapImage(new Uri(@"pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/HCImage/component_btn_m_c.png"))));
            ImagePressedRightProperty = DependencyProperty.Register("ImagePressedRight", typeof(ImageSource), typeof(HCToggleButton), new PropertyMetadata(new BitmapImage(new Uri(@"pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/HCImage/component_btn_r_c.png"))));

            ImageDisabledLeftProperty = DependencyProperty.Register("ImageDisabledLeft", typeof(ImageSource), typeof(HCToggleButton), new PropertyMetadata(new BitmapImage(new Uri(@"pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/HCImage/component_btn_l_d.png"))));
            ImageDisabledCenterProperty = DependencyProperty.Register("ImageDisabledCenter", typeof(ImageSource), typeof(HCToggleButton), new PropertyMetadata(new BitmapImage(new Uri(@"pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/HCImage/component_btn_m_d.png"))));
            ImageDisabledRightProperty = DependencyProperty.Register("ImageDisabledRight", typeof(ImageSource), typeof(HCToggleButton), new PropertyMetadata(new BitmapImage(new Uri(@"pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/HCImage/component_btn_r_d.png"))));

            // Brushes.White is a frozen, shared brush, so all four states start with the same
            // brush object, which cannot be changed in place. To change a colour, assign a new
            // brush.
            ColorNormalProperty = DependencyProperty.Register("ColorNormal", typeof(Brush), typeof(HCToggleButton), new UIPropertyMetadata(Brushes.White));
            ColorFocusedProperty = DependencyProperty.Register("ColorFocused", typeof(Brush), typeof(HCToggleButton), new UIPropertyMetadata(Brushes.White));
            ColorPressedProperty = DependencyProperty.Register("ColorPressed", typeof(Brush), typeof(HCToggleButton), new UIPropertyMetadata(Brushes.White));
            ColorDisabledProperty = DependencyProperty.Register("ColorDisabled", typeof(Brush), typeof(HCToggleButton), new UIPropertyMetadata(Brushes.White));
            // Stretch.Fill scales content to both dimensions without keeping its aspect ratio. The
            // class only stores this value; nothing here applies it to an image.
            LeftStretchProperty = DependencyProperty.Register("LeftStretch", typeof(Stretch), typeof(HCToggleButton), new UIPropertyMetadata(Stretch.Fill));
            RightStretchProperty = DependencyProperty.Register("RightStretch", typeof(Stretch), typeof(HCToggleButton), new UIPropertyMetadata(Stretch.Fill));

            // Without this override, WPF would keep using the ToggleButton default style, and none
            // of the image or brush properties registered above would affect what is shown.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HCToggleButton), new FrameworkPropertyMetadata(typeof(HCToggleButton)));
        }

        #region Data Binding
        /// <summary>
        /// WPF bindings and XAML attribute setters call GetValue/SetValue directly and skip these
        /// CLR wrappers, so any logic added to a getter or setter will not run for them. Use
        /// property metadata callbacks instead. The as-cast returns null only when the stored value
        /// is null, because registration rejects values that are not ImageSource.
        /// </summary>
        public ImageSource ImageNormalLeft
        {
            get { return GetValue(ImageNormalLeftProperty) as ImageSource; }
            set { SetValue(ImageNormalLeftProperty, value); }
        }
        public ImageSource ImageNormalCenter
        {
            get { return GetValue(ImageNormalCenterProperty) as ImageSource; }
            set { SetValue(ImageNormalCenterProperty, value); }
        }
        public ImageSource ImageNormalRight
        {
            get { return GetValue(ImageNormalRightProperty) as ImageSource; }
            set { SetValue(ImageNormalRightProperty, value); }
        }

        public ImageSource ImageFocusedLeft
        {
            get { return GetValue(ImageFocusedLeftProperty) as ImageSource; }
            set { SetValue(ImageFocusedLeftProperty, value); }
        }
        public ImageSource ImageFocusedCenter
        {
            get { return GetValue(ImageFocusedCenterProperty) as ImageSource; }
            set { SetValue(ImageFocusedCenterProperty, value); }
        }
        public ImageSource ImageFocusedRight
        {
            get { return GetValue(ImageFocusedRightProperty) as ImageSource; }
            set { SetValue(ImageFocusedRightProperty, value); }
        }

        public ImageSource ImagePressedLeft
        {
            get { return GetValue(ImagePressedLeftProperty) as ImageSource; }
            set { SetValue(ImagePressedLeftProperty, value); }
        }
        public ImageSource ImagePressedCenter
        {
            get { return GetValue(ImagePressedCenterProperty) as ImageSource; }
            set { SetValue(ImagePressedCenterProperty, value); }
        }
        public ImageSource ImagePressedRight
        {
            get { return GetValue(ImagePressedRightProperty) as ImageSource; }
            set { SetValue(ImagePressedRightProperty, value); }
        }

        public ImageSource ImageDisabledLeft
        {
            get { return GetValue(ImageDisabledLeftProperty) as ImageSource; }
            set { SetValue(ImageDisabledLeftProperty, value); }
        }
        public ImageSource ImageDisabledCenter
        {
            get { return GetValue(ImageDisabledCenterProperty) as ImageSource; }
            set { SetValue(ImageDisabledCenterProperty, value); }
        }
        public ImageSource ImageDisabledRight
        {
            get { return GetValue(ImageDisabledRightProperty) as ImageSource; }
            set { SetValue(ImageDisabledRightProperty, value); }
        }

        public Brush ColorNormal
        {
            // A null brush passes through this cast as null. Registration already refuses values
            // of any other type, so the cast cannot fail on a stored value.
            get { return (Brush)GetValue(ColorNormalProperty); }
            set { SetValue(ColorNormalProperty, value); }
        }
        public Brush ColorFocused
        {
            get { return (Brush)GetValue(ColorFocusedProperty); }
            set { SetValue(ColorFocusedProperty, value); }
        }
        public Brush ColorPressed
        {
            get { return (Brush)GetValue(ColorPressedProperty); }
            set { SetValue(ColorPressedProperty, value); }
        }
        public Brush ColorDisabled
        {
            get { return (Brush)GetValue(ColorDisabledProperty); }
            set { SetValue(ColorDisabledProperty, value); }
        }
        public Stretch LeftStretch
        {
            // Registration with the value type Stretch refuses null, so this unboxing cast always
            // finds a Stretch.
            get { return (Stretch)GetValue(LeftStretchProperty); }
            set { SetValue(LeftStretchProperty, value); }
        }
        public Stretch RightStretch
        {
            get { return (Stretch)GetValue(RightStretchProperty); }
            set { SetValue(RightStretchProperty, value); }
        }
        
        #endregion
    }

    /// <summary>
    /// Button with the same skin properties as HCToggleButton, except LeftStretch and RightStretch.
    /// Its default images come from the MsNormalButton folder instead of HCImage. As a Button, it
    /// raises Click without keeping a checked state.
    /// </summary>
    public class MSNormalButton : Button
    {
        public static readonly DependencyProperty ImageNormalLeftProperty;
        public static readonly DependencyProperty ImageNormalCenterProperty;
        public static readonly DependencyProperty ImageNormalRightProperty;

        public static readonly DependencyProperty ImageFocusedLeftProperty;
        public static readonly DependencyProperty ImageFocusedCenterProperty;
        public static readonly DependencyProperty ImageFocusedRightProperty;

        public static readonly DependencyProperty ImagePressedLeftProperty;
        public static readonly DependencyProperty ImagePressedCenterProperty;
        public static readonly DependencyProperty ImagePressedRightProperty;

        public static readonly DependencyProperty ImageDisabledLeftProperty;
        public static readonly DependencyProperty ImageDisabledCenterProperty;
        public static readonly DependencyProperty ImageDisabledRightProperty;

        public static readonly DependencyProperty ColorNormalProperty;
        public static readonly DependencyProperty ColorFocusedProperty;
        public static readonly DependencyProperty ColorPressedProperty;
        public static readonly DependencyProperty ColorDisabledProperty;


        /// <summary>
        /// Mirrors the HCToggleButton static constructor. Each property is registered against
        /// MSNormalButton, so the two classes keep separate identifiers and defaults even though
        /// the names are identical.
        /// </summary>
        static MSNormalButton()
        {
            // These paths use the same file names as HCToggleButton but a different folder, so the
            // two controls can be skinned independently by replacing files in only one folder.
            ImageNormalLeftProperty = DependencyProperty.Register("ImageNormalLeft", typeof(ImageSource), typeof(MSNormalButton), new PropertyMetadata(new BitmapImage(new Uri(@"pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/MsNormalButton/component_btn_l_n.png"))));
            ImageNormalCenterProperty = DependencyProperty.Register("ImageNormalCenter", typeof(ImageSource), typeof(MSNormalButton), new PropertyMetadata(new BitmapImage(new Uri(@"pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/MsNormalButton/component_btn_m_n.png"))));
            ImageNormalRightProperty = DependencyProperty.Register("ImageNormalRight", typeof(ImageSource), typeof(MSNormalButton), new PropertyMetadata(new BitmapImage(new Uri(@"pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/MsNormalButton/component_btn_r_n.png"))));

            ImageFocusedLeftProperty = DependencyProperty.Register("ImageFocusedLeft", typeof(ImageSource), typeof(MSNormalButton), new PropertyMetadata(new BitmapImage(new Uri(@"pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/MsNormalButton/component_btn_l_m.png"))));
            ImageFocusedCenterProperty = DependencyProperty.Register("ImageFocusedCenter", typeof(ImageSource), typeof(MSNormalButton), new PropertyMetadata(new BitmapImage(new Uri(@"pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/MsNormalButton/component_btn_m_m.png"))));
            ImageFocusedRightProperty = DependencyProperty.Register("ImageFocusedRight", typeof(ImageSource), typeof(MSNormalButton), new PropertyMetadata(new BitmapImage(new Uri(@"pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/MsNormalButton/component_btn_r_m.png"))));

            ImagePressedLeftProperty = DependencyProperty.Register("ImagePressedLeft", typeof(ImageSource), typeof(MSNormalButton), new PropertyMetadata(new BitmapImage(new Uri(@"pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/MsNormalButton/component_btn_l_c.png"))));
            ImagePressedCenterProperty = DependencyProperty.Register("ImagePressedCenter", typeof(ImageSource), typeof(MSNormalButton), new PropertyMetadata(new BitmapImage(new Uri(@"pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/MsNormalButton/component_btn_m_c.png"))));
            ImagePressedRightProperty = DependencyProperty.Register("ImagePressedRight", typeof(ImageSource), typeof(MSNormalButton), new PropertyMetadata(new BitmapImage(new Uri(@"pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/MsNormalButton/component_btn_r_c.png"))));

            ImageDisabledLeftProperty = DependencyProperty.Register("ImageDisabledLeft", typeof(ImageSource), typeof(MSNormalButton), new PropertyMetadata(new BitmapImage(new Uri(@"pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/MsNormalButton/component_btn_l_d.png"))));
            ImageDisabledCenterProperty = DependencyProperty.Register("ImageDisabledCenter", typeof(ImageSource), typeof(MSNormalButton), new PropertyMetadata(new BitmapImage(new Uri(@"pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/MsNormalButton/component_btn_m_d.png"))));
            ImageDisabledRightProperty = DependencyProperty.Register("ImageDisabledRight", typeof(ImageSource), typeof(MSNormalButton), new PropertyMetadata(new BitmapImage(new Uri(@"pack://application:,,,/RECentral3_Installer;component/Resource/ThemeImage/MsNormalButton/component_btn_r_d.png"))));

            // All four state brushes default to the same frozen White brush; a style or instance
            // has to set them before the states look different.
            ColorNormalProperty = DependencyProperty.Register("ColorNormal", typeof(Brush), typeof(MSNormalButton), new UIPropertyMetadata(Brushes.White));
            ColorFocusedProperty = DependencyProperty.Register("ColorFocused", typeof(Brush), typeof(MSNormalButton), new UIPropertyMetadata(Brushes.White));
            ColorPressedProperty = DependencyProperty.Register("ColorPressed", typeof(Brush), typeof(MSNormalButton), new UIPropertyMetadata(Brushes.White));
            ColorDisabledProperty = DependencyProperty.Register("ColorDisabled", typeof(Brush), typeof(MSNormalButton), new UIPropertyMetadata(Brushes.White));

            // Needed for the same reason as in HCToggleButton: without it the plain Button style
            // applies and the skin properties have no visible effect.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MSNormalButton), new FrameworkPropertyMetadata(typeof(MSNormalButton)));
        }

        #region Data Binding
        public ImageSource ImageNormalLeft
        {
            get { return GetValue(ImageNormalLeftProperty) as ImageSource; }
            set { SetValue(ImageNormalLeftProperty, value); }
        }
        public ImageSource ImageNormalCenter
        {
            get { return GetValue(ImageNormalCenterProperty) as ImageSource; }
            set { SetValue(ImageNormalCenterProperty, value); }
        }
        public ImageSource ImageNormalRight
        {
            get { return GetValue(ImageNormalRightProperty) as ImageSource; }
            set { SetValue(ImageNormalRightProperty, value); }
        }

        public ImageSource ImageFocusedLeft
        {
            get { return GetValue(ImageFocusedLeftProperty) as ImageSource; }
            set { SetValue(ImageFocusedLeftProperty, value); }
        }
        public ImageSource ImageFocusedCenter
        {
            get { return GetValue(ImageFocusedCenterProperty) as ImageSource; }
            set { SetValue(ImageFocusedCenterProperty, value); }
        }
        public ImageSource ImageFocusedRight
        {
            get { return GetValue(ImageFocusedRightProperty) as ImageSource; }
            set { SetValue(ImageFocusedRightProperty, value); }
        }

        public ImageSource ImagePressedLeft
        {
            get { return GetValue(ImagePressedLeftProperty) as ImageSource; }
            set { SetValue(ImagePressedLeftProperty, value); }
        }
        public ImageSource ImagePressedCenter
        {
            get { return GetValue(ImagePressedCenterProperty) as ImageSource; }
            set { SetValue(ImagePressedCenterProperty, value); }
        }
        public ImageSource ImagePressedRight
        {
            get { return GetValue(ImagePressedRightProperty) as ImageSource; }
            set { SetValue(ImagePressedRightProperty, value); }
        }

        public ImageSource ImageDisabledLeft
        {
            get { return GetValue(ImageDisabledLeftProperty) as ImageSource; }
            set { SetValue(ImageDisabledLeftProperty, value); }
        }
        public ImageSource ImageDisabledCenter
        {
            get { return GetValue(ImageDisabledCenterProperty) as ImageSource; }
            set { SetValue(ImageDisabledCenterProperty, value); }
        }
        public ImageSource ImageDisabledRight
        {
            get { return GetValue(ImageDisabledRightProperty) as ImageSource; }
            set { SetValue(ImageDisabledRightProperty, value); }
        }

        /// <summary>
        /// As with the image wrappers above, bindings and XAML bypass this accessor, so validation
        /// or side effects belong in metadata callbacks, not here.
        /// </summary>
        public Brush ColorNormal
        {
            get { return (Brush)GetValue(ColorNormalProperty); }
            set { SetValue(ColorNormalProperty, value); }
        }
        public Brush ColorFocused
        {
            get { return (Brush)GetValue(ColorFocusedProperty); }
            set { SetValue(ColorFocusedProperty, value); }
        }
        public Brush ColorPressed
        {
            get { return (Brush)GetValue(ColorPressedProperty); }
            set { SetValue(ColorPressedProperty, value); }
        }
        public Brush ColorDisabled
        {
            get { return (Brush)GetValue(ColorDisabledProperty); }
            set { SetValue(ColorDisabledProperty, value); }
        }
        #endregion
    }
    
    
    /// <summary>
    /// Multi-value converter for MultiBinding that turns a width and a second value into that width
    /// minus twice the second value. It uses neither targetType nor parameter, and the result is a
    /// boxed double.
    /// </summary>
    public class WidthConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        /// <summary>
        /// values[0] is the width and values[1] the amount subtracted twice. Both are normalised to
        /// double through culture-aware text before the arithmetic, so the binding culture decides
        /// the decimal separator in string inputs.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Double.Equals treats NaN as equal to NaN, unlike ==, so this catches an unset or
            // Auto width (WPF reports Auto width as NaN) when it arrives as a boxed double. A NaN
            // of another numeric type, such as float, does not match and goes on to parsing.
            if (values[0].Equals(double.NaN))
            {
                // The original boxed NaN is returned unchanged, so the target receives Auto and
                // the second value is never read or parsed in this case.
                return values[0];

            }
            // Both inputs go through text in the binding's culture and back so that any numeric
            // type or numeric string is accepted. values must hold at least two non-null entries,
            // or this throws. Text that cannot be parsed throws FormatException out of the binding.
            double width = double.Parse(System.Convert.ToString(values[0], culture), culture.NumberFormat);
            // The second value goes through the same culture-aware text round trip, so a number
            // given as a string in the binding's culture is accepted as well as any numeric type.
            double available = double.Parse(System.Convert.ToString(values[1], culture), culture.NumberFormat);

            // Example: width 200 and second value 30 give 200 - 60 = 140. Width 50 and second
            // value 30 give 50 - 60 = -10, which the clamp below turns into 0.
            double result = width - available * 2;

            // Clamped because a negative Width on a FrameworkElement is rejected by WPF. A margin
            // larger than half the width therefore collapses the target to zero.
            return result < 0 ? 0 : result;
        }

        /// <summary>
        /// Throws on every call, so a MultiBinding using this converter must stay one-way; a
        /// two-way binding would raise NotSupportedException as soon as the target tried to push a
        /// value back.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back");
        }
        #endregion
    }
}
