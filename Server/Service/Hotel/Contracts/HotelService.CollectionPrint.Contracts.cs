/*
 * Adds the collection print data source to IPrintDataService, beside the check-in print sources.
 */
using MELREVIO.Server.BusinessDataAccessFacade;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core;
using MELREVIO.Server.Models;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.HotelCRM;
using MELREVIO.Server.Models.PromotionNoteInterface;
using MELREVIO.Server.Models.Report;
using MELREVIO.Server.Models.Report.Hotel.QueryReport.UnitAccQueryReport;
using MELREVIO.Server.Models.Report.Hotel.UnitAccQueryReport;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.NewModel;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.NewModel.Hotel.PrintModel;
using MELREVIO.Server.Service;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Contract;
using MELREVIO.Server.Service.Online.Impl;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IPrintDataService
    {
        /// <summary>
        /// Extends the check-in print parameters with an int i, which the implementation
        /// interprets.
        /// </summary>
        [OperationContract]
        CollectionPrintModelS GetCollectionDataSource(string id, string hotelCode, string type, int i, bool ismake);
    }
}
