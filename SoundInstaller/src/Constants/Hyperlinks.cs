/*
 * Groups the URLs the app opens or calls as compile-time constants: web pages, a feedback mail
 * link, a search link, an API base address and the remote version XML. Because they are const
 * strings, the compiler copies their values into every assembly that uses them.
 */
namespace SoundInstaller.Constants
{
    public static class Hyperlinks
    {
        public const string WebSite = @"http://www.soundhelper.example/sound.html";
        public const string ReleaseNote = @"http://www.soundhelper.example/release-notes.html";
        public const string Home = @"http://www.soundhelper.example/";
        public const string Help = @"http://www.soundhelper.example/sound-help.html";
        public const string Email =@"http://mail.qq.com/cgi-bin/qm_share?t=qm_mailme&email=support@soundhelper.example";
        public const string SearchBar = @"http://www.baidu.com/s?ie=UTF-8&wd=%E6%99%A8%E9%A3%8ELOL";
        public const string GFBoxSite = @"http://www.soundhelper.example/gfbox.html";
        public const string ApiBaseAddress = @"http://localhost:4656/api/v2";

        public const string RemoteXml = @"http://www.soundhelper.example/SoundInstallerVersion.xml";
    }
}
