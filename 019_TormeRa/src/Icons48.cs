/*
 * Same pattern as Icons16 at 48 pixels: each static property's getter calls BlankImages.Create(48)
 * on every read, and nothing is cached. Names shared with Icons16, such as Salva or Print, are
 * separate properties, so callers choose the size by the class they read from.
 */
using System.Drawing;

namespace TormeRa
{
    /// <summary>
    /// The 48x48 icons of the suite: blank (transparent) placeholders, the images are not in the tree.
    /// </summary>
    public static class Icons48
    {
        public static Bitmap Descrizione => BlankImages.Create(48);
        public static Bitmap DocumentiPostali => BlankImages.Create(48);
        public static Bitmap IntestatariRemove => BlankImages.Create(48);
        public static Bitmap Modifica => BlankImages.Create(48);
        public static Bitmap Print => BlankImages.Create(48);
        public static Bitmap Salva => BlankImages.Create(48);
        public static Bitmap Toolbox => BlankImages.Create(48);
        public static Bitmap account_book_execute => BlankImages.Create(48);
        public static Bitmap application_import => BlankImages.Create(48);
        public static Bitmap close => BlankImages.Create(48);
        public static Bitmap comunicazioni => BlankImages.Create(48);
        public static Bitmap document_color_blue_add => BlankImages.Create(48);
        public static Bitmap document_color_blue_delete => BlankImages.Create(48);
        public static Bitmap mail_user => BlankImages.Create(48);
        public static Bitmap print_save => BlankImages.Create(48);
        public static Bitmap print_share => BlankImages.Create(48);
        public static Bitmap reload_rotate => BlankImages.Create(48);
        public static Bitmap tag_user => BlankImages.Create(48);
    }
}
