/*
 * Prints a playlist as an A4 or Letter document on a background thread, with a framed header
 * holding the playlist and category names, a logo, a six-column table of songs and a "Page n / m"
 * footer. Init must run first: it subscribes the PrintDocument events, picks a paper size and
 * loads the logo. The caller then sets PlayListName, CategoryName and PrintContents, calls Print
 * and polls Status and ErrorMessage. PrintMain calls base.Print on its own thread, which raises
 * BeginPrint, then QueryPageSettings and PrintPage once per page, then EndPrint. The page
 * counters, cancel flag, state and error text are fields shared between those handlers and the
 * caller's thread.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Threading;
using System.Resources;
using System.Reflection;

using BrameVo;
using DDJMessageDialog = BrameVo.BELVELIOMessageDialog;
using DDJContents;

namespace GarvoNixPrinter
{
    /// <summary>
    /// プレイリスト印刷
    /// </summary>
    public class PlayListPrinter : PrintDocument
    {
        /// <summary>
        /// 印刷スレッド
        /// </summary>
        private Thread printThread;
        /// <summary>
        /// プレイリスト名(カテゴリ名)
        /// </summary>
        private string categoryName;
        /// <summary>
        /// 印刷リスト
        /// </summary>
        private ContentsManager printContents;
        /// <summary>
        /// 全ページ数
        /// </summary>
        private int allPage;
        /// <summary>
        /// 現在のページ数
        /// </summary>
        private int page_Cnt;
        /// <summary>
        /// １ページ内のコンテンツ数
        /// </summary>
        private int contentsNum;
        /// <summary>
        /// 印刷中断フラグ
        /// </summary>
        private bool cancel_Flg;
        /// <summary>
        /// 現状の印刷状態
        /// </summary>
        private PrintState printState;

        /// <summary>
        /// 印刷データ
        /// </summary>
        private Image logoImg;
        /// <summary>
        /// エラー時
        /// </summary>
        private string errorStr;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PlayListPrinter()
        {
            printThread = null;
            categoryName = null;
            printContents = null;
            allPage = 0;
            page_Cnt = 0;
            contentsNum = 0;
            cancel_Flg = false;
            // The state leaves Wait only once PrintMain or the print events run.
            printState = PrintState.Wait;

            logoImg = null;
            errorStr = "";
        }

        /// <summary>
        /// スレッド終了
        /// </summary>
        private void DestroyThread()
        {
            // Only a thread that is still printing is stopped. Join waits for it to end, so base
            // disposal does not run while pages are still being drawn.
            if (printThread != null && printThread.IsAlive)
            {
                printThread.Abort();
                printThread.Join();
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <returns></returns>
        public bool Init()
        {
            try
            {
                PageSettings setUpPageSettings = null;
                // Each handler forwards to its ...Proc method. Without these subscriptions
                // base.Print would produce empty pages.
                BeginPrint += new PrintEventHandler(this.PlayListPrinter_BeginPrint);
                QueryPageSettings += new QueryPageSettingsEventHandler(PlayListPrinter_QueryPageSettings);
                PrintPage += new PrintPageEventHandler(this.PlayListPrinter_PrintPage);
                EndPrint += new PrintEventHandler(PlayListPrinter_EndPrint);

                // A default paper of A4 or Letter is kept as it is. Any other default makes the
                // code search the printer's paper list.
                if (DefaultPageSettings.PaperSize.Kind != PaperKind.A4 &&
                    DefaultPageSettings.PaperSize.Kind != PaperKind.Letter)
                {
                    setUpPageSettings = new PageSettings();
                    setUpPageSettings.Color = true;

                    PrinterSettings.PaperSizeCollection paperSizes = PrinterSettings.PaperSizes;

                    int i = 0;

                    // Letter ends the search at once. A4 is stored, but scanning goes on so that a
                    // later Letter entry can still replace it.
                    for (; i < paperSizes.Count; i++)
                    {
                        if (paperSizes[i].Kind == PaperKind.Letter)
                        {
                            setUpPageSettings.PaperSize = paperSizes[i];
                            break;
                        }
                        else if (paperSizes[i].Kind == PaperKind.A4)
                        {
                            if (setUpPageSettings.PaperSize.Kind == PaperKind.Letter)
                            {
                                break;
                            }
                            setUpPageSettings.PaperSize = paperSizes[i];
                        }
                    }

                    // Reaching the end of the list means no Letter was found, so only A4 can save
                    // the job. For example, [A4, Legal] ends with A4 and is accepted, while
                    // [Legal] shows the warning and returns false.
                    if (i == paperSizes.Count && setUpPageSettings.PaperSize.Kind != PaperKind.A4)
                    {
                        DDJMessageDialog.Warning(DLG_GarvoNixPrinter.ReturnMSG(MSG_GarvoNixPrinter.NOT_SUPPORTED));
                        return false;
                    }

                    // The chosen paper, with colour turned on, replaces the document's default
                    // page settings.
                    DefaultPageSettings = setUpPageSettings;
                }

                // StandardPrintController prints without the status dialog that Windows Forms
                // shows by default.
                PrintController = new StandardPrintController();
                // With OriginAtMargins false, drawing starts at the top-left of the printer's
                // printable area. That is why PrintPageProc subtracts the hard margins from its 10
                // mm offsets.
                OriginAtMargins = false;

                // GetObject returns null when "PrintLogo" is not in the resource set. A missing
                // resource set throws instead, and that reaches the catch below.
                ResourceManager printRes = new ResourceManager("GarvoNixPrinter.PrintImages", Assembly.GetExecutingAssembly());
                logoImg = (Image)printRes.GetObject("PrintLogo");

                // Without a logo, Print also refuses to start, because it checks logoImg.
                if (logoImg == null)
                    return false;

                return true;
            }
            catch (Exception exp)
            {
                ApplicationLog.Trace.WriteRawLine(
                    string.Format("{0} >> {1}",
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "::" + MethodBase.GetCurrentMethod().Name,
                    exp.Message));
                // The message is kept so that ErrorMessage can report it after the dialog is
                // closed.
                errorStr = string.Copy(exp.Message);
                DDJMessageDialog.Exception(exp.Message);
                return false;
            }
        }

        /// <summary>
        /// 印刷開始
        /// </summary>
        /// <returns></returns>
        public bool Print()
        {
            try
            {
                // Both the song list and the logo must be present. The true result only means the
                // print thread was started, not that anything was printed.
                if (printContents != null && logoImg != null)
                {

                    // Print returns at once. Progress and failures reach the caller only through
                    // Status and ErrorMessage.
                    printThread = new Thread(new ThreadStart(this.PrintMain));
                    printThread.Start();
                    return true;
                }

                return false;
            }
            catch (Exception exp)
            {
                ApplicationLog.Trace.WriteRawLine(
                    string.Format("{0} >> {1}",
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "::" + MethodBase.GetCurrentMethod().Name,
                    exp.Message));
                errorStr = string.Copy(exp.Message);
                DDJMessageDialog.Exception(exp.Message);
                return false;
            }
        }

        /// <summary>
        /// プレイリスト名
        /// </summary>
        public string PlayListName
        {
            set
            {
                // DocumentName is both the print job name and the title drawn in the header.
                DocumentName = value;
            }
        }

        /// <summary>
        /// カテゴリ名
        /// </summary>
        public string CategoryName
        {
            set
            {
                categoryName = value;
            }
        }

        /// <summary>
        /// 印刷リスト
        /// </summary>
        public ContentsManager PrintContents
        {
            set
            {
                printContents = value;
            }
        }

        /// <summary>
        /// 印刷の中止
        /// </summary>
        public bool PrintCancel
        {
            set
            {
                // Every page handler and drawing loop reads this flag, so a cancel can take effect
                // partway through a page. PrintMain sets it back to false when it starts, so
                // setting it before Print has no effect.
                cancel_Flg = value;
            }
        }

        /// <summary>
        /// 印刷状態
        /// </summary>
        public PrintState Status
        {
            get
            {
                return printState;
            }
        }

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return string.Copy(errorStr);
            }
        }

        /// <summary>
        /// 印刷開始
        /// </summary>
        private void PrintMain()
        {
            try
            {
                // The counters are reset so that the first PrintPage call computes the page count
                // again for the current list.
                printState = PrintState.Start;
                allPage = 0;
                page_Cnt = 0;
                contentsNum = 0;
                cancel_Flg = false;
                errorStr = "";

                // Runs the whole BeginPrint, QueryPageSettings, PrintPage and EndPrint sequence
                // synchronously on this thread.
                base.Print();

            }
            catch (Win32Exception win32_Exp)
            {
                // The print system reports printer and spooler failures as Win32Exception. Both
                // catch blocks leave the state at Error with the message stored.
                printState = PrintState.Error;
                errorStr = string.Copy(win32_Exp.Message);
                ApplicationLog.Trace.WriteRawLine(
                    string.Format("{0} >> {1}",
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "::" + MethodBase.GetCurrentMethod().Name,
                    win32_Exp.Message));
            }
            catch (Exception exp)
            {
                printState = PrintState.Error;
                errorStr = string.Copy(exp.Message);
                ApplicationLog.Trace.WriteRawLine(
                    string.Format("{0} >> {1}",
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "::" + MethodBase.GetCurrentMethod().Name,
                    exp.Message));
            }
        }

        /// <summary>
        /// 印刷開始時のイベント関数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BeginPrintProc(object sender, PrintEventArgs e)
        {
            printState = PrintState.Start;
            // Blocks the print thread for three seconds before the first page, and Status reads
            // Start during that time.
            Thread.Sleep(3000);
        }

        /// <summary>
        /// ページ設定の確認
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void QueryPageSettingsProc(object sender, QueryPageSettingsEventArgs e)
        {
            // This is raised before every page. Setting Cancel ends the job before that page is
            // drawn.
            e.Cancel = cancel_Flg;
        }

        /// <summary>
        /// ページ描画時のイベントローダ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrintPageProc(object sender, PrintPageEventArgs e)
        {
            printState = PrintState.Printing;
            Graphics g = e.Graphics;
            // From here on, every coordinate, pen width and font height (through GetHeight) is in
            // millimetres.
            g.PageUnit = GraphicsUnit.Millimeter;

            Rectangle clsSize = new Rectangle();

            // PrintableArea is in hundredths of an inch, and dividing by 3.937 turns it into
            // millimetres. For example, Top = 25 gives 6 mm, so Y = 4 keeps the frame 10 mm below
            // the paper's edge.
            clsSize.Y = 10 - (int)(e.PageSettings.PrintableArea.Top / 3.937);

            // The layout area is a 10 mm border inside 210 x 279 mm. A printable bottom beyond 279
            // mm gives the full 259 mm height.
            if ((int)(e.PageSettings.PrintableArea.Bottom / 3.937) > 279)
            {
                clsSize.Height = 259;
            }
            else
            {
                float disp;
                // The algebra cancels the printable bottom B. With B = 270, disp = 10 - 9 = 1,
                // then 270 - 1 = 269, and Floor(269 - 10) gives 259 again.
                disp = (float)(10 - ((float)(279 - (e.PageSettings.PrintableArea.Bottom / 3.937))));
                disp = (float)((e.PageSettings.PrintableArea.Bottom / 3.937) - disp);
                clsSize.Height = (int)Math.Floor(disp - 10);
            }

            clsSize.X = 10 - (int)(e.PageSettings.PrintableArea.Left / 3.937);

            if ((int)(e.PageSettings.PrintableArea.Right / 3.937) > 210)
            {
                clsSize.Width = 190;
            }
            else
            {
                float disp;
                // This is the width counterpart of the height branch above. With R = 205, disp =
                // -5, then 210, and Floor(200) gives 190.
                disp = (float)(10 - ((float)(210 - (e.PageSettings.PrintableArea.Right / 3.937))));
                disp = (float)((e.PageSettings.PrintableArea.Right / 3.937) - disp);
                clsSize.Width = (int)Math.Floor(disp - 10);
            }

            Font playListFont = new Font("Arial", 6);
            Font footerFont = new Font("Arial", 7);

            // The page count is computed only on the first page, because PrintMain set allPage
            // back to 0.
            if (allPage == 0)
            {
                // The row height is the font line plus 2.16 mm. PrintPlayList uses the same cell
                // height, so the row count here matches what it draws.
                float height = playListFont.GetHeight(g) + 2.160f;

                contentsNum = (int)((245 - (footerFont.GetHeight(g) + 4)) / height);
                int rows = contentsNum;
                // One row per page goes to the column headers. If the row height were 4.6 mm and
                // the footer 2.8 mm, rows = 238.2 / 4.6 = 51, giving 50 songs per page, and 120
                // songs give 119 / 50 + 1 = 3 pages. An empty list still gives one page, because
                // -1 / 50 is 0 in C#. Math.Max keeps the divisor at least 1.
                allPage = (printContents.Count - 1) / Math.Max(rows - 1, 1) + 1;
                contentsNum = rows - 1;
            }

            // Each part checks the flag again, because another thread can set it between the
            // parts.
            if (!cancel_Flg)
                PrintHeader(g, clsSize);

            if (!cancel_Flg)
                PrintPlayList(g, playListFont, clsSize);

            if (!cancel_Flg)
                PrintFooter(g, footerFont, clsSize);

            // page_Cnt advances only when the page finished without a cancel. PrintPlayList and
            // PrintFooter use it as the zero-based index of the page being drawn.
            if (cancel_Flg)
                e.HasMorePages = false;
            else
                if (++page_Cnt < allPage)
                    e.HasMorePages = true;
                else
                    e.HasMorePages = false;

            playListFont.Dispose();
            footerFont.Dispose();
        }

        /// <summary>
        /// 印刷終了時のイベントローダ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EndPrintProc(object sender, PrintEventArgs e)
        {
            printState = PrintState.End;
        }

        /// <summary>
        /// ヘッダ部印刷
        /// </summary>
        /// <param name="g"></param>
        /// <param name="margin"></param>
        private void PrintHeader(Graphics g, Rectangle margin)
        {
            Font headerFont = new Font("Arial", 8, FontStyle.Bold);
            SolidBrush headerBrush = new SolidBrush(Color.Black);
            Pen headerPen = new Pen(headerBrush, 0.15f);

            int margin_x = 0;

            Rectangle headerRect = margin;

            float posx = margin.Right;
            // The logo's width in mm is its pixels times 25.4 divided by its horizontal dpi. For
            // example, 300 px at 300 dpi is 25.4 mm, so with a right edge at 200 mm the logo
            // starts at 174.6 mm.
            float bitmapWidth = logoImg.Width * 25.4f;
            float logoPos_x = (float)((double)posx - (double)bitmapWidth / (double)logoImg.HorizontalResolution);

            // The title box runs from the left edge to 15 mm before the logo, with another 10 mm
            // taken off.
            headerRect.Width = (int)(logoPos_x - 15) - margin.Left - 10;

            string name;

            // With no playlist name, no title is drawn and margin_x stays 0, so the sloped edge
            // starts from the top-left corner.
            if (!string.IsNullOrEmpty(DocumentName))
            {
                name = string.Copy(DocumentName);
                headerRect.X = headerRect.X + 5;
                headerRect.Height = (int)headerFont.GetHeight(g) + 8;

                if (!string.IsNullOrEmpty(categoryName))
                    name = name + " | " + categoryName;

                DrawString(name, g, headerFont, headerBrush, null, headerRect, false, false);

                // The tab around the title is the text width plus 6 mm. It is clamped so that it
                // never reaches past the title box's right edge.
                margin_x = (int)TextWidth(g, name, headerFont) + 6;

                if (margin_x + margin.Left > headerRect.Right)
                {
                    margin_x = headerRect.Right - margin.Left;
                }
            }

            if (!cancel_Flg)
            {
                // The frame is one closed outline: the left side, the top of the title tab, a
                // slope down to hu_top under the header text, a line across to the right edge,
                // then down and back along the bottom.
                g.DrawLine(headerPen, margin.Left, margin.Top,
                                      margin.Left, margin.Bottom);

                float left = margin.Left + margin_x;

                g.DrawLine(headerPen, margin.Left, margin.Top,
                                      left, margin.Top);

                int lineHorizontal_margin = margin_x + 10;


                // Clamping this keeps the end of the slope, margin.Left plus this value, at most
                // 10 mm past the title box's right edge.
                if (lineHorizontal_margin + margin.Left > headerRect.Right + 10)
                {
                    int diff = 10 - margin.Left;
                    lineHorizontal_margin = headerRect.Right + diff;
                }


                float height = headerFont.GetHeight(g);
                float hu_top = margin.Top + height + 6;
                
                g.DrawLine(headerPen, left, margin.Top,
                                      margin.Left + lineHorizontal_margin, hu_top);

                g.DrawLine(headerPen, margin.Left + lineHorizontal_margin, hu_top,
                                      margin.Right, hu_top);

                g.DrawLine(headerPen, margin.Right, hu_top,
                                      margin.Right, margin.Bottom);

                g.DrawLine(headerPen, margin.Right, margin.Bottom,
                                      margin.Left, margin.Bottom);

                // DrawImage at a point draws the logo at its physical size from its dpi. That
                // matches the width computed above, so its right edge meets margin.Right.
                g.DrawImage(logoImg, logoPos_x, margin.Top);
            }

            headerPen.Dispose();
            headerBrush.Dispose();
            headerFont.Dispose();
        }

        /// <summary>
        /// コンテンツ部印刷
        /// </summary>
        /// <param name="g"></param>
        /// <param name="font"></param>
        /// <param name="margin"></param>
        private void PrintPlayList(Graphics g, Font font, Rectangle margin)
        {
            SolidBrush brush = new SolidBrush(Color.Black);
            Pen cellPen = new Pen(brush, 0.2f);

            RectangleF cell_Area = new RectangleF();

            // The six columns add up to 183 mm (8+50+50+15+50+10), and the table is centred in
            // what is left. A 190 mm width gives a 3 mm offset.
            int diff_x = (margin.Width - 183) / 2;
            float height = font.GetHeight(g);
            cell_Area.Height = height + 2.160f;

            // pageEnd is an exclusive index. With 50 songs per page, page_Cnt = 1 draws indices 50
            // to 99.
            int pageEnd = (page_Cnt + 1) * contentsNum;

            string[] columnHeaders = { "#", "Title", "Artist", "Time", "Genre", "BPM" };

            Pen columnPen = new Pen(brush, 0.25f);
            PrintColumnHeaders(g, brush, columnPen, margin, diff_x, cell_Area.Height, columnHeaders);

            int cnt = contentsNum * page_Cnt;

            if (cnt < printContents.Count)
            {
                while (cnt < pageEnd && !cancel_Flg)
                {
                    Content content = printContents[cnt];

                    // Duration is integer-divided by 75 and then split into minutes and seconds.
                    // For example, 245 is shown as "4:05".
                    int contentDuration = (int)(content.Duration / 75);

                    cell_Area.X = margin.Left + diff_x;
                    // The header row sits at Top + 14, and each song goes one row lower by its
                    // position on the page. The first song on a page lands just under the headers.
                    cell_Area.Y = (margin.Top + 14) + (cell_Area.Height * ((cnt % contentsNum) + 1));
                    
                    string[] datas = { (cnt + 1).ToString(), 
                                         content.MusicName.GetString(),
                                         content.Artist.GetString(),
                                         ((contentDuration / 60).ToString("##0") + ":" +
                                          (contentDuration % 60).ToString("00")),
                                          content.MusicGenre.GetString(),
                                          content.Bpm != -1 ? "" + content.Bpm / 10 : "" };

                    PrintRowDatas(g, font, brush, cellPen, margin, cell_Area, datas);

                    cnt++;

                    // The last page ends here when the list runs out before pageEnd.
                    if (cnt >= printContents.Count)
                        break;
                }
            }

            columnPen.Dispose();
            cellPen.Dispose();
            brush.Dispose();
        }

        /// <summary>
        /// フッター部印刷
        /// </summary>
        /// <param name="g"></param>
        /// <param name="font"></param>
        /// <param name="margin"></param>
        private void PrintFooter(Graphics g, Font font, Rectangle margin)
        {
            string footerStr = ("Page " + (page_Cnt + 1).ToString() + " / " +
                            allPage.ToString());

            SolidBrush footerBrush = new SolidBrush(Color.Black);

            Rectangle dispRect = margin;
            // The footer band is one line of the font plus 4 mm, and it sits on the frame's bottom
            // line. The text is centred in it horizontally and vertically.
            int height = -4 - (int)font.GetHeight(g);
            dispRect.Y = margin.Bottom + height;
            dispRect.Height = margin.Bottom - dispRect.Y;

            DrawString(footerStr, g, font, footerBrush, null, dispRect, false, true);
            footerBrush.Dispose();
        }

        /// <summary>
        /// 列ヘッダの印刷
        /// </summary>
        /// <param name="g"></param>
        /// <param name="brush"></param>
        /// <param name="pen"></param>
        /// <param name="margin"></param>
        /// <param name="cl_Height"></param>
        /// <param name="cellDatas"></param>
        private void PrintColumnHeaders(Graphics g,  Brush brush, Pen pen, Rectangle margin,
                                        int stPos_x, float cl_Height, params string[] cellDatas)
        {
            // Each further string fills the next column, using the same widths as PrintRowDatas,
            // so that headers and data line up. Every header is bold and centred, with a rule
            // under it.
            if (g != null && brush != null && pen != null && cellDatas != null)
            {

                Font rowFont = new Font("Arial", 6.5f, FontStyle.Bold);
                RectangleF headerCell_Rect = new RectangleF();
                
                headerCell_Rect.Height = cl_Height;
                headerCell_Rect.Width = 8;
                headerCell_Rect.X = margin.Left + stPos_x;
                headerCell_Rect.Y = margin.Top + 14;

                DrawString(cellDatas[0], g, rowFont, brush, pen, headerCell_Rect, true, true);

                if (cellDatas.Length >= 2)
                {
                    headerCell_Rect.X = headerCell_Rect.Right;
                    headerCell_Rect.Width = 50;
                    DrawString(cellDatas[1], g, rowFont, brush, pen, headerCell_Rect, true, true);

                    if (cellDatas.Length >= 3)
                    {
                        headerCell_Rect.X = headerCell_Rect.Right;
                        headerCell_Rect.Width = 50;
                        DrawString(cellDatas[2], g, rowFont, brush, pen, headerCell_Rect, true, true);

                        if (cellDatas.Length >= 4)
                        {
                            headerCell_Rect.X = headerCell_Rect.Right;
                            headerCell_Rect.Width = 15;
                            DrawString(cellDatas[3], g, rowFont, brush, pen, headerCell_Rect, true, true);

                            if (cellDatas.Length >= 5)
                            {
                                headerCell_Rect.X = headerCell_Rect.Right;
                                headerCell_Rect.Width = 50;
                                DrawString(cellDatas[4], g, rowFont, brush, pen, headerCell_Rect, true, true);

                                if (cellDatas.Length >= 6)
                                {
                                    headerCell_Rect.X = headerCell_Rect.Right;
                                    headerCell_Rect.Width = 10;
                                    DrawString(cellDatas[5], g, rowFont, brush, pen, headerCell_Rect, true, true);
                                }
                            }
                        }
                    }
                }

                rowFont.Dispose();
            }
        }

        /// <summary>
        /// 文字列の印刷
        /// </summary>
        /// <param name="g"></param>
        /// <param name="brush"></param>
        /// <param name="pen"></param>
        /// <param name="margin"></param>
        /// <param name="cellDatas"></param>
        private void PrintRowDatas(Graphics g, Font font, Brush brush, Pen pen, Rectangle margin,
                                    RectangleF rect, params string[] cellDatas)
        {
            if (g != null && brush != null && pen != null && cellDatas != null)
            {

                // rect is a struct copy, so moving X from cell to cell does not change the
                // caller's value. Title and artist are left-aligned, and the other cells are
                // centred.
                rect.Width = 8;
                DrawString(cellDatas[0], g, font, brush, pen, rect, true, true);

                if (cellDatas.Length >= 2)
                {
                    rect.X = rect.Right;
                    rect.Width = 50;
                    DrawString(cellDatas[1], g, font, brush, pen, rect, true, false);

                    if (cellDatas.Length >= 3)
                    {
                        rect.X = rect.Right;
                        rect.Width = 50;
                        DrawString(cellDatas[2], g, font, brush, pen, rect, true, false);

                        if (cellDatas.Length >= 4)
                        {
                            rect.X = rect.Right;
                            rect.Width = 15;
                            DrawString(cellDatas[3], g, font, brush, pen, rect, true, true);

                            if (cellDatas.Length >= 5)
                            {
                                rect.X = rect.Right;
                                rect.Width = 50;
                                DrawString(cellDatas[4], g, font, brush, pen, rect, true, true);

                                if (cellDatas.Length >= 6)
                                {
                                    rect.X = rect.Right;
                                    rect.Width = 10;
                                    DrawString(cellDatas[5], g, font, brush, pen, rect, true, true);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 文字列の矩形描画
        /// </summary>
        /// <param name="str"></param>
        /// <param name="g"></param>
        /// <param name="brush"></param>
        /// <param name="pen"></param>
        /// <param name="rect"></param>
        /// <param name="line_Flg"></param>
        private void DrawString(string str, Graphics g, Font font, Brush brush,
                                Pen pen, RectangleF rect, bool line_Flg, bool center_Flg)
        {

            if (str != null && g != null && font != null && brush != null)
            {
                RectangleF rec = rect;
                // Centred text loses characters from its end until it is narrower than the cell.
                // The leftover width is then split evenly on both sides: a 6 mm text in a 15 mm
                // cell is moved 4.5 mm right.
                if (center_Flg)
                {
                    double width;
                    width = TextWidth(g, str, font);

                    if (width >= rect.Width)
                    {
                        do
                        {
                            str = str.Substring(0, str.Length - 1);
                            width = TextWidth(g, str, font);
                        } while (width >= rect.Width);
                    }

                    double dispHori;
                    dispHori = ((double)rect.Width - TextWidth(g, str, font)) * 0.5;
                    rec.X = (float)(rec.X + dispHori);
                }
                else
                {
                    // Left-aligned text is not shortened. It gets 1.08 mm of padding instead, and
                    // the width shrinks by twice that below.
                    rec.X = rec.X + 1.08f;
                }
                double dispVert;
                double height = rect.Height;
                // Vertical centring uses half the cell height left over after one font line.
                height = height - font.GetHeight(g);
                dispVert = height * 0.5;
                rec.Y = (float)(rec.Y + dispVert);
                double x_Size = rec.Width;
                // Shrinking by the offsets on both sides leaves the text box exactly one font line
                // high. Text that wraps past that first line falls outside the box.
                x_Size = x_Size - (rec.X - rect.X) * 2;
                rec.Width = (float)x_Size;
                double y_Size = rec.Height;
                y_Size = y_Size - (rec.Y - rect.Y) * 2;
                rec.Height = (float)y_Size;
                DrawText(g, str, font, brush, rec);
                // The underline follows the cell's full rectangle, not the shrunken text box.
                if (line_Flg && pen != null)
                    g.DrawLine(pen, rect.Left, rect.Bottom, rect.Right, rect.Bottom);
            }
        }

        /// <summary>
        /// Workaround for Mono's libgdiplus, which ignores Graphics.PageUnit (Millimeter here) for text:
        /// it measures text in 1/96 inch and places it in the printer's points with fonts sized in 1/96 inch
        /// (text lands at the wrong place, clipped away, a third too large). Under Mono, TextWidth turns the
        /// measure into mm and DrawText draws in points scaled 72/96 at the rectangle in 1/96 inch; NoWrap
        /// there, as a rectangle just as wide as the measured text wraps its last word under libgdiplus
        /// </summary>
        private static readonly bool monoText = Type.GetType("Mono.Runtime") != null;

        /// <summary>
        /// 文字列の幅 (mm)
        /// </summary>
        private static float TextWidth(Graphics g, string str, Font font)
        {
            float width = g.MeasureString(str, font).Width;
            return monoText ? width * 25.4f / 96 : width;
        }

        /// <summary>
        /// 文字列の描画 (mm)
        /// </summary>
        private static void DrawText(Graphics g, string str, Font font, Brush brush, RectangleF rect)
        {
            if (!monoText)
            {
                g.DrawString(str, font, brush, rect);
                return;
            }
            // k turns millimetres into 1/96 inch. Points scaled by 72/96 make one drawing unit
            // equal 1/96 inch.
            float k = 96 / 25.4f;
            System.Drawing.Drawing2D.GraphicsState state = g.Save();
            g.PageUnit = GraphicsUnit.Point;
            g.ScaleTransform(72f / 96, 72f / 96);
            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
                g.DrawString(str, font, brush, new RectangleF(rect.X * k, rect.Y * k, rect.Width * k, rect.Height * k), format);
            // Restoring brings back millimetre units and the unscaled transform, so the lines
            // drawn after the text keep their positions.
            g.Restore(state);
        }

        /// <summary>
        /// イベント用関数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PlayListPrinter_BeginPrint(object sender, PrintEventArgs e)
        {
            // All four wrappers run on the print thread, inside base.Print.
            this.BeginPrintProc(sender, e);
        }

        /// <summary>
        /// イベント用関数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PlayListPrinter_QueryPageSettings(object sender, QueryPageSettingsEventArgs e)
        {
            this.QueryPageSettingsProc(sender, e);
        }

        /// <summary>
        /// イベント用関数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PlayListPrinter_PrintPage(object sender, PrintPageEventArgs e)
        {
            this.PrintPageProc(sender, e);
        }

        /// <summary>
        /// イベント用関数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PlayListPrinter_EndPrint(object sender, PrintEventArgs e)
        {
            this.EndPrintProc(sender, e);
        }

        /// <summary>
        /// オーバーライド
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // If stopping the thread throws, the finally block still disposes the base
                    // PrintDocument.
                    DestroyThread();

                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }

    /// <summary>
    /// 現状の印刷状態
    /// </summary>
    public enum PrintState
    {
        /// <summary>
        /// 待機中
        /// </summary>
        Wait = 0,
        /// <summary>
        /// 印刷開始
        /// </summary>
        Start = 1,
        /// <summary>
        /// 印刷中
        /// </summary>
        Printing = 2,
        /// <summary>
        /// 印刷終了
        /// </summary>
        End = 3,
        /// <summary>
        /// エラー
        /// </summary>
        Error = 4
    };
}
