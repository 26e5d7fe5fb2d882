/*
 * Prepares a check-in slip from a CheckInPrintModelS, choosing its behaviour from the customized
 * list type setting or, when that is blank, from the list type setting. Most paths add each
 * service-guide line to the "seviceGuides" section as its own paragraph. The "A4 1/3" list type
 * instead joins all guides into one paragraph capped at 300 characters. Several customized types
 * add nothing to the document and only rewrite model fields in place. The "zdy_lzc" path also
 * queries the user service for companions.
 */
using System;
using System.Printing;
using System.Windows.Documents;
using Model.HotelService;
using Model.ServiceConnect;
using Common;
using Model.UserService;
using System.Text.RegularExpressions;
using System.Collections.ObjectModel;





namespace PrintDocument.DocumentRenderer
{
    public class CheckInRenderer : IDocumentRenderer
    {
        public void Render(FlowDocument doc, object data)
        {
            string strFormat = LocalConfigProperties.GetLocalSettingCustomizedListType();
            CheckInPrintModelS model = data as CheckInPrintModelS;
            //打印避免中文字符过多，使打印单据出现问题
            #region 避免中文字符过多，使打印单据出现问题

            int length = 300;
            // length caps the joined guide text on "A4 1/3" slips, and totalLength counts the
            // characters of all guides read so far.
            int totalLength = 0;
            string strNotes = null, strNote = null;

            #endregion

            string localListType = LocalConfigProperties.GetLocalSettingListType();

            if (string.IsNullOrWhiteSpace(strFormat))
            {
                var seviceGuide = doc.FindName("seviceGuides") as Section;
                if (localListType == "A4 1/3")
                {
                    foreach (var item in model.ServiceGuides)
                    {
                        totalLength = totalLength + item.Length;
                        strNotes = strNotes + item;
                        #region 避免中文字符过多，使打印单据出现问题

                        strNote = strNotes;
                        // Example: guides of 200 and 150 characters give a totalLength of 350
                        // after the second one, so strNote becomes the first 300 characters of the
                        // joined text; the cut can fall in the middle of a guide.
                        if (totalLength > length)
                        {
                            strNote = strNotes.Substring(0, length);
                        }

                        #endregion
                    }
                    var p = new Paragraph(new Run(strNote));
                    seviceGuide.Blocks.Add(p);
                }
                else
                {
                    foreach (var item in model.ServiceGuides)
                    {
                        var p = new Paragraph(new Run(item));
                        seviceGuide.Blocks.Add(p);

                    }
                }

            }
            else
            {
                // Each customized type is compared case-insensitively. Any value not listed falls
                // to the final else, which adds one paragraph per guide.
                if (!string.IsNullOrWhiteSpace(strFormat) && string.Compare("printqy", strFormat, true) == 0)
                {
                    var seviceGuide = doc.FindName("seviceGuides") as Section;
                    foreach (var item in model.ServiceGuides)
                    {
                        var p = new Paragraph(new Run(item));
                        seviceGuide.Blocks.Add(p);

                    }
                }
                else if (!string.IsNullOrWhiteSpace(strFormat) && string.Compare("printjl", strFormat, true) == 0)
                {
                    var seviceGuide = doc.FindName("seviceGuides") as Section;
                    foreach (var item in model.ServiceGuides)
                    {
                        var p = new Paragraph(new Run(item));
                        seviceGuide.Blocks.Add(p);

                    }
                }
                else if (!string.IsNullOrWhiteSpace(strFormat) && string.Compare("zdy_lzc", strFormat, true) == 0)
                {
                    // Convert.ToInt32 on a decimal rounds to the nearest integer, with ties to
                    // even, so a price of 268.5 becomes 268 and 269.5 becomes 270.
                    int int32Price = Convert.ToInt32(Convert.ToDecimal(model.Price));
                    model.Deposit = MoneyToString.GetCnString("100");
                    // Only the calendar dates are subtracted, so the time of day is ignored, and a
                    // same-day stay counts as one day.
                    TimeSpan t = DateTime.Parse(model.Departure).Date - DateTime.Parse(model.Arrival).Date;
                    int days = Convert.ToInt32(t.Days);
                    if (days == 0)
                    {
                        days = 1;
                    }
                    // Example: a price of 268 over 3 days gives rent 804, Money "¥804元" and
                    // TotalMoney "¥904元"; the total adds a fixed 100.
                    int rent = Convert.ToInt32(int32Price) * days;
                    model.Money = "¥" + rent.ToString() + "元";
                    model.TotalMoney = "¥" + Convert.ToString(100 + rent) + "元";
                    //得到同住人
                    ObservableCollection<TUTogether> withUsers = UserConnect.SearchUTogether(new TUTogether
                    {
                        _checkinno = model.OrderNo
                    });

                    // Together is cleared and rebuilt only when the search finds at least one
                    // companion. Each name is followed by a space, so the text ends with one.
                    if (withUsers.Count > 0)
                    {
                        model.Together = null;
                        for (int i = 0; i < withUsers.Count; i++)
                        {
                            model.Together = model.Together + withUsers[i]._name + " ";
                        }
                    }
                }
                else if (!string.IsNullOrWhiteSpace(strFormat) && string.Compare("printzjh", strFormat, true) == 0)
                {
                    var serviceGuides = doc.FindName("seviceGuides") as Section;
                    foreach (var item in model.ServiceGuides)
                    {
                        var p = new Paragraph(new Run(item));
                        serviceGuides.Blocks.Add(p);
                    }
                }
                else if (!string.IsNullOrWhiteSpace(strFormat) && string.Compare("printty", strFormat, true) == 0)
                {

                }
                else if (!string.IsNullOrWhiteSpace(strFormat) && string.Compare("printfq", strFormat, true) == 0)
                {

                }
                else if (!string.IsNullOrWhiteSpace(strFormat) && string.Compare("printfy", strFormat, true) == 0)
                {

                }
                else if (!string.IsNullOrWhiteSpace(strFormat) && string.Compare("printlt", strFormat, true) == 0)
                {                 
                    // Puts a space before every digit or capital A–F that follows another such
                    // character. The lookbehind reads the original text, so "1234" becomes "1 2 3
                    // 4", and any other character breaks the run.
                    model.IdNo = Regex.Replace(model.IdNo,"(?<=[0-9A-F]{1})[0-9A-F]{1}"," $0");
                    if (model.CertType == "身份证")
                    {
                        // Each Insert counts positions in the text left by the previous one. For
                        // an 18-digit number spaced as above, the three inserts double the gaps
                        // after the 3rd, 6th and 11th digits, giving groups of 3, 3, 5 and 7
                        // digits.
                        model.IdNo = model.IdNo.Insert(5, " ").Insert(13, " ").Insert(23, " ");
                    }
                    model.Arrival = model.Arrival.Replace("-", "    ").Replace(":", "    ");
                    model.Departure = model.Departure.Replace("-", "    ").Replace(":", "    ");                   
                }
                else if (!string.IsNullOrWhiteSpace(strFormat) && string.Compare("PrintHLD", strFormat, true) == 0)
                {
                    model.Year = model.Arrival.Substring(0, 4);
                    // TrimStart drops the month's leading zero, so "07" prints as "7", while the
                    // day keeps its zero.
                    model.Month = model.Arrival.Substring(5, 2).TrimStart('0');
                    model.Day = model.Arrival.Substring(8, 2);
                    // Takes everything from the last space onward, leading space included. Arrival
                    // must contain a space, or Substring receives -1 and throws.
                    model.Second = model.Arrival.Substring(model.Arrival.LastIndexOf(" "));
                    model.Price += "元";
                }
                else
                {
                    #region
                    var seviceGuide = doc.FindName("seviceGuides") as Section;
                    foreach (var item in model.ServiceGuides)
                    {
                        var p = new Paragraph(new Run(item));
                        seviceGuide.Blocks.Add(p);

                    }
                    #endregion
                }
            }

        }
    }
}
