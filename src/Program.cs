using System;
using System.Windows.Forms;
using PrisaTor.util;

namespace PrisaTor
{
    static class Program
    {
        /// <summary>
        /// A number argument chooses the brand, the argument "freecard" asks for a free card.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            foreach (string arg in args)
            {
                int id;
                if (arg == "freecard")
                    BrandUtil.freeCard = true;
                else if (int.TryParse(arg, out id))
                    BrandUtil.brandId = id;
            }
            // Load has run once the form is shown. A form that closed there ends the program here,
            // since Mono lets a later modal box swallow the quit that its closing posts.
            frmPreferences form = new frmPreferences();
            form.Show();
            if (!form.IsDisposed)
                Application.Run(form);
        }
    }
}
