using Xunit;

namespace PrivoDex.Tests
{
    /// <summary>Jobs of the core's controllers and models, driven through the phone.</summary>
    public class CorePhoneTests : PhoneTest
    {
        /// <summary>The first start asks for push notifications; not allowing them lets it go on.</summary>
        public CorePhoneTests() => Step("tap button2");

        [Fact]
        public void J44_ACommentWrittenAsAGuestIsListedOnceTheGuestSignsIn()
        {
            Steps("pick ListView 0", "pick ListView 0", "pick ListView 0", "type CommentEditText Great game", "tap PostButton");
            Assert.Contains("Sign-in or create an account to add a comment!", Screen);
            Steps("tap SignInButton", "type EmailEditText anna@privodex.test", "type PasswordEditText Member123!", "tap SignInButton");
            Assert.Contains("CommentText TextView \"Great game\"", Until(s => s.Contains("CommentText")));
            Assert.Contains("CommentEditText EditText\r", Screen.Replace("\n", "\r"));
        }
    }
}
