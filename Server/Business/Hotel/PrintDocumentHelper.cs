using System;
using MELREVIO.Server.NewModel.Hotel.PrintModel;

namespace MELREVIO.Server.Business
{
    /// <summary>Print documents of the server's print templates.</summary>
    public static class PrintDocumentHelper
    {
        /// <summary>A new document of the template (PReportID), numbered by the business date and time.</summary>
        public static T GetModel<T>(int templateType, DateTime bizDate) where T : PrintDocumentS, new()
        {
            return new T
            {
                PReportID = templateType.ToString(),
                PDocumentNo = bizDate.ToString("yyyyMMddHHmmss"),
                PrintTimes = 0
            };
        }
    }
}
