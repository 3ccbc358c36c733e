// Resource ids of this part, as the Android build would generate them from Resources/ (layouts,
// drawables, values); ids with the same name share one value across the app's parts.

namespace PrivoDex.Droid
{
    public partial class Resource
    {
        /// <summary>
        /// Hands these ids and the Resources folder to the Android resource table when the assembly
        /// is first used, so layouts inflate and @+id/ names resolve to the values below.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void RegisterResources()
        {
            // Because the method carries ModuleInitializer, the runtime calls it once, before any
            // other code in this assembly runs, so no page or binding can look up an id first. The
            // attribute only accepts a static, parameterless, non-generic method returning void
            // that is at least internal, so changing its signature or visibility stops the build.
            // The folder string is passed exactly as written.
            global::Android.Views.ResourceIdRegistry.Register(typeof(Resource), "PrivoDex.Droid/Resources");
        }

        /// <summary>
        /// Ids of the custom XML attributes. Every id in Resource follows the Android layout
        /// 0xPPTTEEEE: a package byte, a type byte, then a 16-bit entry. Here 0x7f, the app's own
        /// package, is paired with type 0x03 for every constant, and the entries run from 0x0000 to
        /// 0x0007 without repeats. For example, 0x7f030003 is package 0x7f, type 0x03, entry
        /// 0x0003, named isBusy. The Styleable arrays below take these values through the names, so
        /// they stay in step only as long as the names do.
        /// </summary>
        public static class Attribute
        {
            public const int contentSpacing = 0x7f030000;
            public const int icon = 0x7f030001;
            public const int iconTint = 0x7f030002;
            public const int isBusy = 0x7f030003;
            /// <summary>
            /// PreviewThumbnailAspectRatio sits between isBusy and text by value, but it is read
            /// only through ChannelFeedItemLargeViewCellTemplate, not through BusyBytton.
            /// </summary>
            public const int PreviewThumbnailAspectRatio = 0x7f030004;
            public const int text = 0x7f030005;
            public const int textColor = 0x7f030006;
            public const int textSize = 0x7f030007;
        }

        /// <summary>
        /// Colour resource ids, type byte 0x05. A constant here is an id, not an ARGB value. The
        /// colour has to be fetched through a Context or Resources first. Handing DarkProgressbar
        /// straight to something that takes a colour int, such as GradientDrawable.SetColor, would
        /// paint the id's bits as if they were a colour.
        /// </summary>
        public static class Color
        {
            public const int DarkProgressbar = 0x7f050000;
        }

        /// <summary>
        /// Dimension ids, type byte 0x06, with entries 0x0000 to 0x000c in the same order as the
        /// names. The values are ids, not sizes. Resources.GetDimensionPixelSize or a similar
        /// lookup turns one into pixels for the device's density, and only that result fits
        /// bindings that take pixel counts, such as ViewSizeTargetBinding or
        /// ViewPaddingLeftTargetBinding.
        /// </summary>
        public static class Dimension
        {
            public const int ChannelFeedItemChannelIconLargeSize = 0x7f060000;
            public const int ChannelFeedItemChannelIconSize = 0x7f060001;
            public const int ChannelFeedItemContentDetailAuthorAvatarSize = 0x7f060002;
            public const int ChannelFeedItemThumbnailSize = 0x7f060003;
            public const int ChannelIconSize = 0x7f060004;
            public const int ChannelNotificationsIconSize = 0x7f060005;
            public const int CommentAttachmentSize = 0x7f060006;
            public const int CommentAuthorAvatarSize = 0x7f060007;
            public const int CommentReplyAuthorAvatarSize = 0x7f060008;
            public const int FollowedUserAvatarSize = 0x7f060009;
            public const int PostShareOptionIconSize = 0x7f06000a;
            public const int PromotedChannelFeedItemCommentAuthorAvatarSize = 0x7f06000b;
            /// <summary>
            /// Highest dimension entry, 0x000c. A dimension added here needs a value that no other
            /// constant in this class holds, or two names would reach one resource.
            /// </summary>
            public const int UserFeedAvatarSize = 0x7f06000c;
        }

        /// <summary>
        /// Drawable ids, type byte 0x07. Every value is non-zero, and
        /// ButtonCompoundDrawableLeftTargetBinding depends on that. It reads 0 as "no left
        /// drawable" and otherwise loads the id through Context.GetDrawable, so any constant here
        /// sets an image on the button and none of them can clear one.
        /// </summary>
        public static class Drawable
        {
            public const int accountsettingsmenuitem25 = 0x7f070000;
            public const int adminselectormenuitem25 = 0x7f070001;
            public const int analyticsicon25 = 0x7f070002;
            public const int backbutton = 0x7f070003;
            public const int bookmarkiconoff24 = 0x7f070004;
            public const int bookmarkiconon15 = 0x7f070005;
            public const int bookmarkiconon24 = 0x7f070006;
            /// <summary>
            /// ChannelFeedItemHorizontalSpacing is in Drawable, with type byte 0x07, so it must be
            /// loaded as a drawable. Resources.GetDimension with this id throws
            /// Resources.NotFoundException because the resource type does not match.
            /// </summary>
            public const int ChannelFeedItemHorizontalSpacing = 0x7f070007;
            public const int channelstabicon25 = 0x7f070008;
            public const int checkcircleblack24 = 0x7f070009;
            /// <summary>
            /// closebutton holds 0x7f070030, the highest drawable value, while its neighbours in
            /// the listing hold entries 0x0009 and 0x000a. Values follow neither the listing nor
            /// the alphabet, so code must fetch each drawable by its constant and never reach one
            /// id by adding to another or by comparing two ids.
            /// </summary>
            public const int closebutton = 0x7f070030;
            public const int CommentsListSeparator = 0x7f07000a;
            public const int connectivitywarningcloseicon = 0x7f07000b;
            public const int defaultchannelicon104 = 0x7f07000c;
            public const int defaultuserprofile = 0x7f07000d;
            public const int facebookbuttonlogo = 0x7f07000e;
            public const int feeditemplaceholder104 = 0x7f07000f;
            public const int followedusersicon25 = 0x7f070010;
            public const int infoicon25 = 0x7f070011;
            public const int instagrambuttonlogo = 0x7f070012;
            public const int lanvivelbuttonlogo = 0x7f070013;
            public const int lanvivellogotab = 0x7f070014;
            public const int lanvivellogowelcomepage = 0x7f070015;
            public const int likeiconoff15 = 0x7f070016;
            public const int likeiconoff24 = 0x7f070017;
            public const int likeiconon15 = 0x7f070018;
            public const int likeiconon24 = 0x7f070019;
            public const int ListViewSeparator = 0x7f07001a;
            /// <summary>
            /// Entries skip here as well: ListViewSeparator is 0x001a, mhubpowered50x23 is 0x001c,
            /// and no constant in this class holds 0x7f07001b. Stepping from one id to the next
            /// therefore does not walk these drawables.
            /// </summary>
            public const int mhubpowered50x23 = 0x7f07001c;
            public const int morebuttonicon24 = 0x7f07001d;
            public const int moretabicon25 = 0x7f07001e;
            public const int nextbuttonicon24 = 0x7f07001f;
            public const int notification_icon = 0x7f070020;
            public const int notificationsmanagericon25 = 0x7f070021;
            public const int notificationsofficon30 = 0x7f070022;
            public const int notificationsonicon30 = 0x7f070023;
            public const int offlinecontentoff24 = 0x7f070024;
            public const int offlinecontenton24 = 0x7f070025;
            public const int playablemediaicon20 = 0x7f070026;
            public const int postbuttonicon24 = 0x7f070027;
            public const int privacystatementicon25 = 0x7f070028;
            public const int searchicon25 = 0x7f07002a;
            public const int sharethisappicon25 = 0x7f07002b;
            public const int signouticon25 = 0x7f07002c;
            public const int swapaccounticon25 = 0x7f07002d;
            public const int switchaccounticon25 = 0x7f07002e;
            public const int userprofileicon25 = 0x7f07002f;
        }

        /// <summary>
        /// View ids, type byte 0x0b, passed to FindViewById to get a view out of an inflated
        /// layout. One id can be declared in several layouts. FindViewById returns the first match
        /// in the hierarchy it searches, so the same constant called on two different parents may
        /// find two different views. It returns null when the searched hierarchy has no view with
        /// that id.
        /// </summary>
        public static class Id
        {
            /// <summary>
            /// ActionBar is entry 0x0000, while ActionButton on the next line is 0x00c0. Lines are
            /// sorted by name, not by value, so their order says nothing about how the ids compare.
            /// </summary>
            public const int ActionBar = 0x7f0b0000;
            public const int ActionButton = 0x7f0b00c0;
            public const int AddImageBlockButton = 0x7f0b00c1;
            public const int AddMediaBlockButton = 0x7f0b00c2;
            public const int AddTextBlockButton = 0x7f0b00c3;
            public const int AdminSelectorMenuItemIcon = 0x7f0b0001;
            public const int AdminSelectorMenuItemTitle = 0x7f0b0002;
            public const int AdminsListView = 0x7f0b0003;
            public const int AdvancedPostTextBlockToolbarFrameLayout = 0x7f0b0004;
            public const int AttachButton = 0x7f0b00b8;
            public const int AttachmentsCollection = 0x7f0b0005;
            public const int AuthorAvatar = 0x7f0b0006;
            public const int AuthorContainer = 0x7f0b0007;
            public const int AuthorName = 0x7f0b0008;
            public const int AvatarContainer = 0x7f0b0009;
            public const int AvatarImageView = 0x7f0b000a;
            public const int BackButton = 0x7f0b000b;
            public const int BioTextView = 0x7f0b000c;
            public const int BlockUserButton = 0x7f0b000d;
            public const int BookmarkBadge = 0x7f0b000e;
            public const int BookmarkButton = 0x7f0b00b9;
            public const int BottomNavigationView = 0x7f0b000f;
            public const int BrandImageView = 0x7f0b0010;
            public const int BubbleBackground = 0x7f0b0011;
            public const int CancelReplyButton = 0x7f0b00ba;
            public const int Caption = 0x7f0b0013;
            public const int CaptionContainer = 0x7f0b0014;
            public const int ChangePasswordButton = 0x7f0b0015;
            public const int ChannelAccessSectionTitleTextView = 0x7f0b0016;
            public const int ChannelHyperlinkUrlEditText = 0x7f0b0017;
            public const int ChannelHyperlinkUrlLabel = 0x7f0b0018;
            public const int ChannelIcon = 0x7f0b0019;
            public const int ChannelIconImageView = 0x7f0b001a;
            public const int ChannelList = 0x7f0b001b;
            public const int ChannelName = 0x7f0b001c;
            public const int ChannelNameEditText = 0x7f0b001d;
            public const int ChannelNameTextView = 0x7f0b001e;
            public const int ChannelNotificationsListHint = 0x7f0b001f;
            public const int ChannelParticipantsSectionTitleTextView = 0x7f0b0020;
            public const int ChannelsListView = 0x7f0b0021;
            public const int CheckBox = 0x7f0b0022;
            /// <summary>
            /// Id.CloseButton and Drawable.closebutton are separate resources with different type
            /// bytes, 0x0b and 0x07, and different casing. Handing the view id to GetDrawable, or
            /// the drawable id to FindViewById, does not give the image or the view meant.
            /// </summary>
            public const int CloseButton = 0x7f0b0024;
            public const int CodeEditText = 0x7f0b0025;
            public const int CommentEditText = 0x7f0b00bb;
            public const int CommentsContainerView = 0x7f0b0026;
            public const int CommentText = 0x7f0b0027;
            public const int CopiedLabel = 0x7f0b00c5;
            public const int CopyLinkButton = 0x7f0b00c6;
            public const int ConfirmationPasswordEditText = 0x7f0b0028;
            public const int ConfirmNewPassword = 0x7f0b0029;
            public const int ConfirmNewPasswordLabel = 0x7f0b002a;
            public const int ContentBlocksContainerLayout = 0x7f0b002b;
            public const int ContentLinearLayout = 0x7f0b002c;
            public const int ContentStack = 0x7f0b002d;
            public const int ContentView = 0x7f0b002e;
            public const int Count = 0x7f0b002f;
            public const int CurrentPassword = 0x7f0b0030;
            public const int CurrentPasswordLabel = 0x7f0b0031;
            public const int DeactivatedUserAvatarOverlay = 0x7f0b0032;
            public const int DeactivatedUserLabel = 0x7f0b0033;
            public const int DeleteButton = 0x7f0b0034;
            public const int Description1Label = 0x7f0b0035;
            public const int Description2Label = 0x7f0b0036;
            public const int DescriptionLabel = 0x7f0b0037;
            public const int DescriptionLabelStack = 0x7f0b0038;
            public const int Divider = 0x7f0b0039;
            public const int DoneButton = 0x7f0b00be;
            /// <summary>
            /// An id only locates a view and carries no type. The view found with
            /// DropDownListButton has to be cast to whatever class the layout declares before a
            /// binding such as DropDownListButtonSelectedItemTargetBinding can take it, and a wrong
            /// cast fails at run time.
            /// </summary>
            public const int DropDownListButton = 0x7f0b003a;
            public const int EditChannelModeBanner = 0x7f0b003b;
            public const int EditChannelModeLabel = 0x7f0b003c;
            public const int EditProfileButton = 0x7f0b003d;
            public const int EmailButton = 0x7f0b003e;
            public const int EmailEditText = 0x7f0b003f;
            public const int EmptyChannelListMessage = 0x7f0b0040;
            public const int EmptyListLabel = 0x7f0b0041;
            public const int EnableFacebookSharingSwitch = 0x7f0b0042;
            public const int EnableInstagramSharingSwitch = 0x7f0b0043;
            public const int FacebookLinkTextView = 0x7f0b0044;
            public const int FacebookLogoImageView = 0x7f0b0045;
            public const int FeedItemThumbnail = 0x7f0b0046;
            public const int FileSize = 0x7f0b0047;
            public const int FileTitle = 0x7f0b0048;
            public const int FindYourClubButton = 0x7f0b0049;
            public const int FollowButton = 0x7f0b004a;
            public const int FollowerCount = 0x7f0b004b;
            public const int FollowersCount = 0x7f0b004c;
            public const int FollowingCount = 0x7f0b004d;
            public const int ForgottenPasswordButton = 0x7f0b004e;
            public const int FrameLayout = 0x7f0b0050;
            public const int FullNameEditText = 0x7f0b0052;
            public const int GroupListView = 0x7f0b0053;
            public const int GuidanceLabel = 0x7f0b0054;
            public const int HelpButton = 0x7f0b0055;
            public const int HomePagePreloader = 0x7f0b0056;
            public const int HtmlText = 0x7f0b0057;
            public const int ImageView = 0x7f0b0058;
            public const int InstagramLinkTextView = 0x7f0b0059;
            public const int InstagramLogoImageView = 0x7f0b005a;
            public const int LanviVelLogo = 0x7f0b005b;
            public const int LanviVelLogoImageView = 0x7f0b005c;
            public const int LikeButton = 0x7f0b005d;
            public const int LikeResponsesListView = 0x7f0b005e;
            public const int LinkEditText = 0x7f0b00bf;
            public const int ListView = 0x7f0b005f;
            public const int Message = 0x7f0b0061;
            public const int MessageLabel = 0x7f0b0062;
            public const int MoreButton = 0x7f0b0063;
            public const int MuteAllNotificationsCheckbox = 0x7f0b0064;
            public const int MuteAllNotificationsLabel = 0x7f0b0065;
            public const int NameTextView = 0x7f0b0066;
            public const int NewPassword = 0x7f0b0067;
            public const int NewPasswordLabel = 0x7f0b0068;
            public const int NextButton = 0x7f0b0069;
            /// <summary>
            /// noResponseLabel begins with a lower-case letter, unlike its neighbours. C# names are
            /// case-sensitive, so code must reference it exactly as written.
            /// </summary>
            public const int noResponseLabel = 0x7f0b006a;
            public const int NoResultsFound = 0x7f0b006b;
            public const int OfflineButton = 0x7f0b00bc;
            public const int OverlayView = 0x7f0b006d;
            public const int ParticipantsListView = 0x7f0b006e;
            public const int PasswordEditText = 0x7f0b006f;
            public const int PasswordRequirementsHint = 0x7f0b0070;
            public const int PhoneNumberContainer = 0x7f0b0071;
            public const int PhoneNumberEditText = 0x7f0b0072;
            public const int PlayableMediaBadgeBackground = 0x7f0b0073;
            public const int PostButton = 0x7f0b0074;
            public const int PostCount = 0x7f0b0075;
            public const int PreviewStill = 0x7f0b0076;
            public const int PrivateAccessSwitch = 0x7f0b0077;
            public const int ProfileContainerView = 0x7f0b0078;
            public const int ProgressBar = 0x7f0b0079;
            public const int PublicAccessSwitch = 0x7f0b007a;
            public const int PublishedDate = 0x7f0b007b;
            public const int PublisherSwitch = 0x7f0b007c;
            public const int PublisherSwitchLabel = 0x7f0b007d;
            public const int QRContainerView = 0x7f0b007e;
            /// <summary>
            /// Highest view id, 0x00c7. A view id added here needs a value that no other constant
            /// in this class holds, since FindViewById cannot tell apart two views under one value.
            /// </summary>
            public const int QRImageView = 0x7f0b00c7;
            public const int RecentActiveUsersChartView = 0x7f0b0081;
            public const int RecentActiveUsersGraphMaxTimescaleLabel = 0x7f0b0082;
            public const int RecentActiveUsersGraphMinTimescaleLabel = 0x7f0b0083;
            public const int RecentActiveUsersSubtitleLabel = 0x7f0b0084;
            public const int RecyclerView = 0x7f0b0085;
            public const int RefreshControl = 0x7f0b0088;
            public const int RegisteredUsersChartView = 0x7f0b0089;
            public const int RegisteredUsersSubtitleLabel = 0x7f0b008a;
            public const int ReplyButton = 0x7f0b008b;
            public const int ReplyingToLabel = 0x7f0b00bd;
            public const int ResponsesButton = 0x7f0b00c4;
            public const int SaveButton = 0x7f0b008c;
            public const int ScanQRGuidanceTextView = 0x7f0b008d;
            public const int ScrollView = 0x7f0b008e;
            public const int SearchResultsCount = 0x7f0b008f;
            public const int SearchView = 0x7f0b0090;
            public const int SecureAccessSwitch = 0x7f0b0091;
            public const int SeeAllRepliesButton = 0x7f0b0092;
            public const int SelectAdminsButton = 0x7f0b0093;
            public const int SelectParticipantsButton = 0x7f0b0094;
            public const int Separator = 0x7f0b0095;
            public const int ShareButton = 0x7f0b0096;
            public const int ShareGuidanceTextView = 0x7f0b0097;
            public const int SignInButton = 0x7f0b0098;
            public const int SignUpButton = 0x7f0b0099;
            public const int SignUpLabel = 0x7f0b009a;
            public const int SlideUpPanelLayout = 0x7f0b009b;
            public const int SocialFooterBarView = 0x7f0b009c;
            public const int Spinner = 0x7f0b009d;
            public const int StateLabel = 0x7f0b00a0;
            public const int StockImageIcon = 0x7f0b00a1;
            public const int SubTitleTextView = 0x7f0b00a2;
            public const int TextButton = 0x7f0b00a3;
            public const int TextureView = 0x7f0b00a4;
            public const int Thumbnail = 0x7f0b00a5;
            public const int TickImageView = 0x7f0b00a6;
            public const int Title = 0x7f0b00a7;
            public const int TitleTextView = 0x7f0b00a8;
            public const int TotalPlayableMediaDuration = 0x7f0b00a9;
            public const int UniqueUsersSubtitleLabel = 0x7f0b00aa;
            public const int UniqueUsersTitleLabel = 0x7f0b00ab;
            public const int UnlikeButton = 0x7f0b00ac;
            public const int UnlikeResponsesListView = 0x7f0b00ad;
            public const int UnlinkButton = 0x7f0b00ae;
            public const int UserAvatar = 0x7f0b00af;
            public const int UserDescription = 0x7f0b00b0;
            public const int UserDescriptionLabel = 0x7f0b00b1;
            public const int UserEmail = 0x7f0b00b2;
            public const int UserName = 0x7f0b00b3;
            public const int UserNameLabel = 0x7f0b00b4;
            public const int ViewAllCommentsLabel = 0x7f0b00b5;
            public const int ViewPager = 0x7f0b00b6;
            public const int WebView = 0x7f0b00b7;
        }

        /// <summary>
        /// Layout ids, type byte 0x0c, passed to SetContentView or LayoutInflater.Inflate to build
        /// a screen, cell or dialog from its XML. A wrong constant still compiles. The mistake only
        /// shows at run time, either as the wrong layout or as a Resources.NotFoundException when
        /// the id names no layout.
        /// </summary>
        public static class Layout
        {
            /// <summary>
            /// AccountViewCell is listed first but holds entry 0x0059, near the top of the range,
            /// while the names after it start at 0x0000. As in the other classes, values are
            /// independent of the listing order.
            /// </summary>
            public const int AccountViewCell = 0x7f0c0059;
            public const int AccountSettingsAdminListPage = 0x7f0c0000;
            public const int AccountSettingsAdminUserSelectorPage = 0x7f0c0001;
            public const int AccountSettingsAdminUserSelectorViewCell = 0x7f0c0002;
            public const int AccountSettingsMenuPage = 0x7f0c0003;
            public const int AccountSettingsSelectedAdminViewCell = 0x7f0c0004;
            public const int AdminChannelParticipantViewCell = 0x7f0c0005;
            public const int AdminChannelParticipatnsPage = 0x7f0c0006;
            public const int AdminChannelPublisherViewCell = 0x7f0c0007;
            public const int AdminChannelReorderPage = 0x7f0c0008;
            public const int AdminChannelReorderViewCell = 0x7f0c0009;
            public const int AdminChannelSettingsPage = 0x7f0c000a;
            public const int AdminCreateChannelPage = 0x7f0c000b;
            public const int AnalyticsReportPage = 0x7f0c000c;
            public const int AuthCreatePasswordPage = 0x7f0c000d;
            public const int AuthEmailPage = 0x7f0c000e;
            public const int AuthSignInPage = 0x7f0c000f;
            public const int AuthSignUpFullNamePage = 0x7f0c0010;
            public const int AuthSignUpVerifyAccountPage = 0x7f0c0011;
            public const int AuthVerificationCodePage = 0x7f0c0012;
            public const int AuthWelcomePage = 0x7f0c0013;
            public const int AvailabilityResponseLikeViewCell = 0x7f0c0014;
            public const int AvailabilityResponsesPage = 0x7f0c0015;
            public const int AvailabilityResponseUnlikeViewCell = 0x7f0c0016;
            public const int BusyAlertDialog = 0x7f0c0017;
            public const int ChannelFeedItem114ViewCell = 0x7f0c0019;
            public const int ChannelFeedItem11ViewCell = 0x7f0c001a;
            public const int ChannelFeedItem169ViewCell = 0x7f0c001b;
            public const int ChannelFeedItem45ViewCell = 0x7f0c001c;
            public const int ChannelFeedItem54ViewCell = 0x7f0c001d;
            public const int ChannelFeedItemButtonBlockView = 0x7f0c001e;
            public const int ChannelFeedItemDetailPage = 0x7f0c001f;
            public const int ChannelFeedItemDividerBlockView = 0x7f0c0020;
            public const int ChannelFeedItemFileBlockView = 0x7f0c0021;
            public const int ChannelFeedItemImageBlockView = 0x7f0c0022;
            public const int ChannelFeedItemMediaBlockView = 0x7f0c0023;
            public const int ChannelFeedItemStateBadgeView = 0x7f0c0024;
            public const int ChannelFeedItemTextBlockView = 0x7f0c0025;
            public const int ChannelFeedItemTitleBlockView = 0x7f0c0026;
            public const int ChannelFeedItemViewCell = 0x7f0c0027;
            public const int ChannelNotificationsViewCell = 0x7f0c0028;
            public const int ChannelsPage = 0x7f0c0029;
            public const int ChannelViewCell = 0x7f0c002a;
            public const int CommentAttachmentViewCell = 0x7f0c002b;
            public const int CommentBadgeView = 0x7f0c002c;
            public const int CommentsContainerView = 0x7f0c002d;
            public const int CommentThreadPage = 0x7f0c002e;
            public const int CommentView = 0x7f0c002f;
            public const int ContentEditorPage = 0x7f0c0030;
            public const int FollowedUserViewCell = 0x7f0c0031;
            public const int ForcedPopupPage = 0x7f0c0032;
            public const int GroupListHeaderView = 0x7f0c0033;
            public const int HomePage = 0x7f0c0034;
            public const int HTMLViewerPage = 0x7f0c0035;
            public const int ImagePreviewPage = 0x7f0c0036;
            public const int LikeBadgeView = 0x7f0c0038;
            public const int ListViewFragment = 0x7f0c0039;
            public const int MediaAttachmentViewCell = 0x7f0c003a;
            public const int MoreMenuItemViewCell = 0x7f0c003b;
            public const int MorePage = 0x7f0c003c;
            public const int MyUserProfileEditorPage = 0x7f0c003d;
            public const int MyUserProfilePage = 0x7f0c003e;
            public const int NotificationsManagerPage = 0x7f0c003f;
            public const int OfflineContentBadgeView = 0x7f0c0041;
            public const int PasswordChangePage = 0x7f0c0042;
            public const int PostShareOptionsPage = 0x7f0c0043;
            public const int PostShareOptionViewCell = 0x7f0c0044;
            public const int ProgressDialog = 0x7f0c0045;
            public const int PromotedChannelFeedItemCommentView = 0x7f0c0046;
            public const int PromotedChannelFeedItemListHeaderPortraitView = 0x7f0c0047;
            public const int PromotedChannelFeedItemListHeaderView = 0x7f0c0048;
            public const int SearchPage = 0x7f0c004d;
            public const int ShareThisAppPage = 0x7f0c004e;
            public const int SimplePostSharingPage = 0x7f0c004f;
            public const int SplashScreenPage = 0x7f0c0050;
            public const int StockImagesPage = 0x7f0c0052;
            public const int StockImageViewCell = 0x7f0c0053;
            public const int TabNavigationPage = 0x7f0c0054;
            /// <summary>
            /// UniAppAccountSelectorPage, at 0x005a, is the highest layout value, one above
            /// AccountViewCell. A new layout needs a value that no constant here already holds.
            /// </summary>
            public const int UniAppAccountSelectorPage = 0x7f0c005a;
            public const int UniAppWelcomePage = 0x7f0c0055;
            public const int UserActionsPage = 0x7f0c0056;
            public const int UserFeedListHeaderView = 0x7f0c0057;
            public const int VideoPreviewPage = 0x7f0c0058;
        }

        /// <summary>
        /// Style ids, type byte 0x10. MainAppTheme_BusyAlertDialog is passed where an Android API
        /// takes a style or theme resource id, for example the AlertDialog.Builder constructor that
        /// takes a Context and a theme. It is not a layout and cannot be inflated.
        /// </summary>
        public static class Style
        {
            public const int MainAppTheme_BusyAlertDialog = 0x7f100000;
        }

        /// <summary>
        /// Declare-styleable groups for custom views. A view reads its XML attributes by calling
        /// ObtainStyledAttributes with one of these int arrays, then reads the returned TypedArray
        /// by the matching Group_attribute index and recycles the TypedArray afterwards. Unlike the
        /// constants above, the arrays are static fields created when Styleable is first used. Each
        /// index constant is a position in its array, not a resource id.
        /// </summary>
        public static class Styleable
        {
            /// <summary>
            /// The index constants below depend on this exact order. For example, BusyBytton_isBusy
            /// is 3 and element 3 of this array is Attribute.isBusy, so a TypedArray getter called
            /// with BusyBytton_isBusy reads isBusy from the XML. Inserting, removing or moving an
            /// element shifts the later positions, after which each constant reads a different
            /// attribute's value.
            /// </summary>
            public static int[] BusyBytton = new int[] { Attribute.contentSpacing, Attribute.icon, Attribute.iconTint, Attribute.isBusy, Attribute.text, Attribute.textColor, Attribute.textSize };
            public const int BusyBytton_contentSpacing = 0;
            public const int BusyBytton_icon = 1;
            public const int BusyBytton_iconTint = 2;
            public const int BusyBytton_isBusy = 3;
            /// <summary>
            /// BusyBytton_text is 4 although Attribute.text is entry 0x0005, because
            /// PreviewThumbnailAspectRatio, entry 0x0004, is not in BusyBytton. From here on, each
            /// index is one below its attribute's entry.
            /// </summary>
            public const int BusyBytton_text = 4;
            public const int BusyBytton_textColor = 5;
            public const int BusyBytton_textSize = 6;
            /// <summary>
            /// This group holds a single attribute, so its only index constant is 0. Reading
            /// position 0 of the TypedArray obtained with this array gives
            /// PreviewThumbnailAspectRatio, or the getter's default when the XML leaves it unset.
            /// </summary>
            public static int[] ChannelFeedItemLargeViewCellTemplate = new int[] { Attribute.PreviewThumbnailAspectRatio };
            public const int ChannelFeedItemLargeViewCellTemplate_PreviewThumbnailAspectRatio = 0;
        }
    }
}
