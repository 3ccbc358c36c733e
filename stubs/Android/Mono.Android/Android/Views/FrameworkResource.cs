// Stand-in for Android's framework resource ids (Android.Resource in Mono.Android), the few used.
namespace Android
{
    public sealed partial class Resource
    {
        public sealed partial class Attribute
        {
            public const int ActionBarSize = 16843499;
            public const int StateChecked = 16842912;
            public const int StateEnabled = 16842910;
            public const int StatePressed = 16842919;
        }

        public sealed partial class Id
        {
            public const int Content = 16908290;
        }

        public sealed partial class Layout
        {
            public const int SimpleListItem1 = 17367043;
            public const int SimpleListItemSingleChoice = 17367055;
        }
    }
}
