/*
 * Entry point on an STA thread: sets up visual styles and the text-rendering default before any
 * window exists, then runs MMAN until it closes.
 */
using System;
using System.Windows.Forms;

namespace RENNORIO
{
    /*! \brief RENNORIOの開始\n
     */
    static class Program
    {
        /*! \brief メインウィンドウ(MMAN)を開く\n
         */
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MMAN());
        }
    }
}
