using System;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.NewModel.Hotel.PrintModel;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Code dictionary (descriptions of coded column values).</summary>
    public class HeBusiness
    {
        /// <summary>The entries matching any of the examples.</summary>
        public List<THE> SearchThe(List<THE> examples)
        {
            var list = new List<THE>();
            foreach (var e in examples ?? new List<THE>())
                list.AddRange(AreaDb.Find(e));
            return list;
        }
    }
}
