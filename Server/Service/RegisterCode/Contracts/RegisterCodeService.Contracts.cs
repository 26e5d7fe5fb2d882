/*
 * Completes IRegisterCodeService with two more operations: one maps a code string to a string
 * result, and one takes a list of THHotel records and returns an int.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Service;
using Quartz;
using Quartz.Impl;
using Quartz.Spi;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Core.Common.Session;
using MELREVIO.Server.Service.Hotel;
using System.ServiceModel;
using MELREVIO.Server.Service.RegisterCode.Impl;

namespace MELREVIO.Server.Service.RegisterCode
{
    public partial interface IRegisterCodeService
    {
        [OperationContract]
        string GetRegisterCode(string code);

        /// <summary>
        /// Receives the whole hotel list in one request.
        /// </summary>
        [OperationContract]
        int LinkCount(List<THHotel> thhotels);
    }
}
