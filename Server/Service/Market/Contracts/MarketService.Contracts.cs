/*
 * Declares the service operations for two rule types, TMAccrule and TMPromotionrule, each on its
 * own partial interface that other parts may extend. Every operation takes one instance of its
 * rule type as its only argument. Lookups return either a typed list or a list of Hashtable rows,
 * and writes return either a bool or a string.
 */
using System;
using System.Collections.Generic;
using MELREVIO.Server.Business.Market;
using MELREVIO.Server.Models.Market;
using System.ServiceModel;
using MELREVIO.Server.Service.Common;
using System.Collections;
using MELREVIO.Server.Common.Util.Collection;
using MELREVIO.Server.Models.Print;
using MELREVIO.Server.Common.Util;
using MELREVIO.Server.Business.Hotel.Interface;
using MELREVIO.Server.Common.Global;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Common.Mvc;
using MELREVIO.Server.Common.Mvc.Ext.Json;
using System.Web.Script.Serialization;
using MELREVIO.Server.Core.Common.Utils;
using MELREVIO.Server.Invoke.Impl;
using System.Xml.Serialization;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.NewModel.IBusi;
using MELREVIO.Server.NewModel.Common.Model;
using MELREVIO.Server.NewModel.Common.Model.Market;
using MELREVIO.Server.Service.Market.Impl;

namespace MELREVIO.Server.Service.Market
{
    public partial interface IMAccruleService
    {
        /// <summary>
        /// Each member is a service operation whose wire name defaults to the method name, so
        /// renaming one changes the published contract. Adding a same-named method in any part of
        /// this partial interface also clashes with the existing operation.
        /// </summary>
        [OperationContract]
        List<TMAccrule> SearchMAccrule(TMAccrule mAccrule);

        [OperationContract]
        bool SaveMAccrule(TMAccrule mAccrule);

        [OperationContract]
        bool UpdateMAccrule(TMAccrule mAccrule);

        /// <summary>
        /// Delete and UpdateorAdd return a string, while Save and Update return only a bool, so
        /// callers must handle the two result kinds differently.
        /// </summary>
        [OperationContract]
        string DeleteMAccrule(TMAccrule mAccrule);

        [OperationContract]
        string UpdateorAddMAccrule(TMAccrule mAccrule);

        [OperationContract]
        IList<Hashtable> QueryMAccrule(TMAccrule mAccrule);
    }

    public partial interface IMPromotionruleService
    {
        [OperationContract]
        List<TMPromotionrule> SearchMPromotionrule(TMPromotionrule mPromotionrule);

        [OperationContract]
        IList<Hashtable> QueryMPromotionrule(TMPromotionrule mPromotionrule);

        [OperationContract]
        bool SaveMPromotionrule(TMPromotionrule mPromotionrule);

        [OperationContract]
        bool UpdateMPromotionrule(TMPromotionrule mPromotionrule);

        [OperationContract]
        string DeleteMPromotionrule(TMPromotionrule mPromotionrule);

        [OperationContract]
        string UpdateorAddMPromotionrule(TMPromotionrule obj);
    }
}
