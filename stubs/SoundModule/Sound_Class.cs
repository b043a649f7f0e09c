// Stand-in for the vendor's voice modules, which can't be had: a module reports its version and
// its own file name, and carries its sound archive as the resource Sound_wadclient.Resource.resources
// (Resource.zip, a zip that holds a nested zip of blank placeholder files).
using System.IO;

namespace Sound_wadclient
{
    public class Sound_Class
    {
        public object SoundWadVersion()
        {
            return GetType().Assembly.GetName().Version;
        }

        public string SoundWadRegion()
        {
            return Path.GetFileName(GetType().Assembly.Location);
        }
    }
}
