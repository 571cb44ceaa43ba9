using System;
using System.IO;
using System.Linq;
using System.Web;

namespace DralaTec.Controllers
{
    // Saves an uploaded picture under Images with a unique name, for students and posts.
    public static class ImageStore
    {
        private static readonly string[] extensions = { ".jpg", ".jpeg", ".png", ".gif", ".bmp" };

        // The saved file's name; the current name when no file was sent; null (and the imgcheck flag) when it is not an image.
        public static string Save(HttpPostedFileBase file, string current, HttpContextBase context)
        {
            if (file == null || file.ContentLength == 0)
                return current;
            string extension = Path.GetExtension(file.FileName).ToLowerInvariant();
            if (!extensions.Contains(extension))
            {
                context.Session["imgcheck"] = "no";
                return null;
            }
            string name = Guid.NewGuid().ToString("N") + extension;
            file.SaveAs(context.Server.MapPath("~/Images/" + name));
            return name;
        }
    }
}
