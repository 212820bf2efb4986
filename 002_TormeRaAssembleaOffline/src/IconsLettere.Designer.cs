namespace TormeRa.AssembleaOffline;

using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

/// <summary>
///   Classe di risorse concatenate fortemente tipizzata per la ricerca di stringhe localizzate e così via.
/// </summary>
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
[DebuggerNonUserCode]
public class IconsLettere
{
    private static ResourceManager resourceMan;
    private static CultureInfo resourceCulture;

    internal IconsLettere() { }

    /// <summary>
    ///   Restituisce l'istanza di ResourceManager memorizzata nella cache utilizzata da questa classe.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static ResourceManager ResourceManager
    {
        get
        {
            if (ReferenceEquals(resourceMan, null))
            {
                var temp = new ResourceManager("TormeRa.AssembleaOffline.IconsLettere", typeof(IconsLettere).Assembly);
                resourceMan = temp;
            }

            return resourceMan;
        }
    }

    /// <summary>
    ///   Esegue l'override della proprietà CurrentUICulture del thread corrente per tutte le
    ///   ricerche di risorse mediante questa classe di risorse fortemente tipizzata.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static CultureInfo Culture
    {
        get => resourceCulture;
        set => resourceCulture = value;
    }

    public static Bitmap a => (Bitmap)ResourceManager.GetObject("a", resourceCulture);

    public static Bitmap abitativo => (Bitmap)ResourceManager.GetObject("abitativo", resourceCulture);

    public static Bitmap commerciale => (Bitmap)ResourceManager.GetObject("commerciale", resourceCulture);

    public static Bitmap f => (Bitmap)ResourceManager.GetObject("f", resourceCulture);

    public static Bitmap i => (Bitmap)ResourceManager.GetObject("i", resourceCulture);

    public static Bitmap l => (Bitmap)ResourceManager.GetObject("l", resourceCulture);

    public static Bitmap no_ruolo => (Bitmap)ResourceManager.GetObject("no_ruolo", resourceCulture);

    public static Bitmap np => (Bitmap)ResourceManager.GetObject("np", resourceCulture);

    public static Bitmap o => (Bitmap)ResourceManager.GetObject("o", resourceCulture);

    public static Bitmap p => (Bitmap)ResourceManager.GetObject("p", resourceCulture);

    public static Bitmap p_i => (Bitmap)ResourceManager.GetObject("p_i", resourceCulture);

    public static Bitmap r => (Bitmap)ResourceManager.GetObject("r", resourceCulture);

    public static Bitmap reale => (Bitmap)ResourceManager.GetObject("reale", resourceCulture);

    public static Bitmap s => (Bitmap)ResourceManager.GetObject("s", resourceCulture);

    public static Bitmap select_i => (Bitmap)ResourceManager.GetObject("select_i", resourceCulture);

    public static Bitmap select_l => (Bitmap)ResourceManager.GetObject("select_l", resourceCulture);

    public static Bitmap select_noruolo => (Bitmap)ResourceManager.GetObject("select_noruolo", resourceCulture);

    public static Bitmap select_np => (Bitmap)ResourceManager.GetObject("select_np", resourceCulture);

    public static Bitmap select_p => (Bitmap)ResourceManager.GetObject("select_p", resourceCulture);

    public static Bitmap select_p_i => (Bitmap)ResourceManager.GetObject("select_p_i", resourceCulture);

    public static Bitmap select_u => (Bitmap)ResourceManager.GetObject("select_u", resourceCulture);

    public static Bitmap u => (Bitmap)ResourceManager.GetObject("u", resourceCulture);

    public static Bitmap virtuale => (Bitmap)ResourceManager.GetObject("virtuale", resourceCulture);
}
