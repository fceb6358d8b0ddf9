namespace Garverio.CustomerScreen.Properties {
    /// <summary>
    /// Names the embedded Resources.resx for AppCore's ComponentResourceManager.
    /// </summary>
    internal class Resources {
    }
}
