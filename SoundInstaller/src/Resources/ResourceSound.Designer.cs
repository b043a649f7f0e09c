namespace SoundInstaller.Resources
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class ResourceSound
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ResourceSound()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("SoundInstaller.Resources.ResourceSound", typeof(ResourceSound).Assembly);
                }
                return resourceMan;
            }
        }

        internal static byte[] test_ja_JP => (byte[])ResourceManager.GetObject("test_ja_JP");
        internal static byte[] test_ko_KR => (byte[])ResourceManager.GetObject("test_ko_KR");
        internal static byte[] test_ru_RU => (byte[])ResourceManager.GetObject("test_ru_RU");
        internal static byte[] test_fr_FR => (byte[])ResourceManager.GetObject("test_fr_FR");
        internal static byte[] test_el_GR => (byte[])ResourceManager.GetObject("test_el_GR");
        internal static byte[] test_en_US => (byte[])ResourceManager.GetObject("test_en_US");
        internal static byte[] Aatrox => (byte[])ResourceManager.GetObject("Aatrox");
        internal static byte[] Datas6 => (byte[])ResourceManager.GetObject("Datas6");
    }
}
