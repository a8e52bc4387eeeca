// Stand-in for Xamarin.Forms.PancakeView: a ContentView with the bindable gradient, corner,
// shadow and border properties the pages set.
namespace Xamarin.Forms.PancakeView
{
    /// <summary>
    /// The values are only stored: no gradient, rounded corner, shadow or border is drawn, unlike
    /// the real PancakeView, which renders them around its content.
    /// </summary>
    public class PancakeView : ContentView
    {
        public static readonly BindableProperty BackgroundGradientStartColorProperty =
            BindableProperty.Create(nameof(BackgroundGradientStartColor), typeof(Color), typeof(PancakeView), Color.Default);

        public static readonly BindableProperty BackgroundGradientEndColorProperty =
            BindableProperty.Create(nameof(BackgroundGradientEndColor), typeof(Color), typeof(PancakeView), Color.Default);

        public static readonly BindableProperty BackgroundGradientAngleProperty =
            BindableProperty.Create(nameof(BackgroundGradientAngle), typeof(int), typeof(PancakeView), 0);

        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(PancakeView), default(CornerRadius));

        public static readonly BindableProperty HasShadowProperty =
            BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(PancakeView), false);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(PancakeView), Color.Default);

        public static readonly BindableProperty BorderThicknessProperty =
            BindableProperty.Create(nameof(BorderThickness), typeof(float), typeof(PancakeView), 0f);

        public Color BackgroundGradientStartColor
        {
            get => (Color)GetValue(BackgroundGradientStartColorProperty);
            set => SetValue(BackgroundGradientStartColorProperty, value);
        }

        public Color BackgroundGradientEndColor
        {
            get => (Color)GetValue(BackgroundGradientEndColorProperty);
            set => SetValue(BackgroundGradientEndColorProperty, value);
        }

        public int BackgroundGradientAngle
        {
            get => (int)GetValue(BackgroundGradientAngleProperty);
            set => SetValue(BackgroundGradientAngleProperty, value);
        }

        public CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public bool HasShadow
        {
            get => (bool)GetValue(HasShadowProperty);
            set => SetValue(HasShadowProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public float BorderThickness
        {
            get => (float)GetValue(BorderThicknessProperty);
            set => SetValue(BorderThicknessProperty, value);
        }
    }
}
