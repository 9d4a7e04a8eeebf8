#pragma warning disable 1591
// Resource ids for the files under Resources/, kept by hand to match them.

[assembly: global::Android.Runtime.ResourceDesignerAttribute("Resource", IsApplication=true)]

public partial class Resource
{
	public partial class Drawable
	{
		public const int container = 0x7f020000;
		public const int selected = 0x7f020001;
		public const int x71 = 0x7f020002;
	}

	public partial class Id
	{
		public const int bottomLayout = 0x7f090000;
		public const int bottomText = 0x7f090001;
		public const int content_frame = 0x7f090002;
		public const int exit = 0x7f090003;
		public const int fragment_container = 0x7f090004;
		public const int pallet = 0x7f090005;
		public const int preferences = 0x7f090006;
		public const int textCount = 0x7f090007;
		public const int textLavel = 0x7f090008;
		public const int textLocation = 0x7f090009;
		public const int topLayout = 0x7f09000a;
		public const int topText = 0x7f09000b;
		public const int topTextStatus = 0x7f09000c;
	}

	public partial class Layout
	{
		public const int BtnControl = 0x7f030000;
		public const int CheckBox = 0x7f030001;
		public const int Main = 0x7f030002;
		public const int NumberBox = 0x7f030003;
		public const int ScrollLabel = 0x7f030004;
		public const int SimpleSpinnerItem = 0x7f030005;
		public const int SpinnerList = 0x7f030006;
		public const int TextBox = 0x7f030007;
		public const int TextView = 0x7f030008;
		public const int container = 0x7f030009;
		public const int container_img = 0x7f03000a;
		public const int container_item = 0x7f03000b;
		public const int container_x = 0x7f03000c;
		public const int listview = 0x7f03000d;
		public const int listview_row_item = 0x7f03000e;
		public const int pref_new = 0x7f03000f;
		public const int simple_spinner_dropdown = 0x7f030010;
	}

	public partial class Menu
	{
		public const int menu_main = 0x7f080000;
	}

	public partial class Raw
	{
		public const int beep = 0x7f050000;
	}

	public partial class Style
	{
		public const int AzTheme = 0x7f070000;
	}

	public partial class Xml
	{
		public const int file_paths = 0x7f060000;
		public const int preferences_new = 0x7f060001;
	}
}
#pragma warning restore 1591
