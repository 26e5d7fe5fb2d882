/*
 * Adds two IUUserService operations: a paged protocol-unit search taking an extra isGuestSource
 * flag, and a member-and-guest query returning untyped Hashtable rows.
 */
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;

namespace MELREVIO.Server.Service.User
{
    public partial interface IUUserService
    {
        [OperationContract]
        Page<TUProtocolUnit> SearchUProtocolUnitPageByguestsource(TUProtocolUnit uProtocolUnit, PageUtil pageUtil, bool isGuestSource);

        [OperationContract]
        List<Hashtable> QueryUMemberAndGuest(TUMember uMember);
    }
}
