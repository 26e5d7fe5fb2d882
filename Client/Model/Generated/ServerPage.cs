/*
 * Maps the server's generic page and folio results to client classes; the serializer builds each
 * closed type's name from the pattern, {0} being the type argument's contract name and {#} a
 * namespace hash, so ServerPage<TUHistoryOrder> travels as PageOfTUHistoryOrder plus that hash.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Model.ServiceConnect
{
    /// <summary>The server's paged result (Page&lt;T&gt; in MELREVIO.Server.Models.Utils).</summary>
    [DataContract(Name = "PageOf{0}{#}", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Utils")]
    public class ServerPage<T>
    {
        /// <summary>
        /// A reply without _list leaves List null.
        /// </summary>
        [DataMember(Name = "_list")]
        public List<T> List { get; set; }

        [DataMember(Name = "_pageUtil")]
        public Model.RoomModels.PageUtil PageUtil { get; set; }
    }

    /// <summary>The server's folio result (Balance&lt;T&gt; in MELREVIO.Server.Models.Utils): rows and the order's totals.</summary>
    [DataContract(Name = "BalanceOf{0}{#}", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Utils")]
    public class ServerBalance<T>
    {
        [DataMember(Name = "_list")]
        public List<T> List { get; set; }

        [DataMember(Name = "_tuOrderAcc")]
        public Model.UserModels.AccountStatistics OrderAccount { get; set; }
    }
}
