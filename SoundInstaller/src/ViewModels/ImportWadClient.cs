/*
 * Declares an empty class whose only constructor does nothing.
 */
using Fantome.Libraries.League.IO.WAD;
using Ionic.Zip;
using Newtonsoft.Json;
using SoundInstaller.Constants;

namespace SoundInstaller.ViewModels
{
    public class ImportWadClient
    {
        public ImportWadClient()
        {

        }
    }
}
