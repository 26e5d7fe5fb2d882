/*
 * Adds three operations to the partial ITMActivitiesService contract; another part under the same
 * name declares the rest, and together they form one contract. Two operations take an activity
 * together with a rule object and return a string. The third returns a decimal computed from an
 * amount, an integer card id and a hotel code string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Service.Member;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Consumption;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.BusinessDataAccessFacade;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.NewModel.Member;
using MELREVIO.Server.Business.Member;
using MELREVIO.Server.NewModel.BIInterface;
using MELREVIO.Server.Models.Market;
using System.Data;
using MELREVIO.Server.Service.Entities;
using System.Transactions;
using MELREVIO.Server.DataAccess.DataAccess;
using log4net;
using MELREVIO.Server.BusinessDataAccessFacade.IBusiness;
using System.ServiceModel;
using MELREVIO.Server.Service.Member.Impl;

namespace MELREVIO.Server.Service.Member
{
    public partial interface ITMActivitiesService
    {
        [OperationContract]
        String SavePointExchangeRuleActivivies(TMPointExchangeRule mTMPointExchangeRule, TMActivities mTMActivities);

        [OperationContract]
        String SavePointActivivies(TMAccrule mTMAccrule, TMActivities mTMActivities);

        /// <summary>
        /// Unlike ComputePresnetMoney on IMemberConsumeService, this operation also takes a hotel
        /// code. It belongs to a different contract, so clients reach it only through
        /// ITMActivitiesService.
        /// </summary>
        [OperationContract]
        decimal ComputePresnetMoney_Third(decimal rechargeMoney, int cardId, string hotelcode);
    }
}
