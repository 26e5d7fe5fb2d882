/*
 * Filters reversal entries from an account list when the PCTDY system constant's first value is
 * "0".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model.HotelModels;
using Model.HotelService;
using Model.ServiceConnect;

namespace Common.CommBusiness
{
   /// <summary>
   /// 判断是否需要重新打印冲调
   /// </summary>
    public class CommIsPrintChongTiao
    {
        /// <summary>
        /// 判断是否需要 打印 冲调 正常情况光绪 一次全部冲调 则不需要显示  
        /// 重打冲条  如果重打冲条列表所有 冲调  记录详细为一个结算账单 则不需要显示 
        /// 反之  是部分冲调 则显示
        /// </summary>
        public static List<Accounts> IsPrintChongTiao(List<Accounts> accountList) 
        {
            THSysConstant consts = HotelConnect.SearchHSysConstant(new THSysConstant { _code = Constants.PCTDY }).FirstOrDefault();
            if (consts != null && consts._first_value == String.Format("{0}", 0))
            {
                List<Accounts> _toAdd = new List<Accounts>();

                _toAdd = accountList.Where(a => a._red == 1 && a._business_detail.Contains("部分冲调")).ToList();


                // The loop iterates a snapshot, so adding originals to _toAdd inside it does not
                // disturb the enumeration.
                foreach (Accounts _add in _toAdd.ToArray())
                { 
                    // This finds the entry the reversal points at through _rich_id. It is added
                    // once, and only if it is present in the input.
                    var _first = accountList.FirstOrDefault(a=>a._id == _add._rich_id);
                    var _now=_toAdd.FirstOrDefault(p=>p._id == _add._rich_id);

                    if (_first != null && _now == null) 
                    {
                        _toAdd.Add(_first); 
                    }
                }

                // All red entries are dropped. The partial reversals and their originals are then
                // appended after the remaining entries.
                accountList = accountList.Where(a => a._red != 1).ToList();
                accountList.AddRange(_toAdd);
            
            }
            // When the constant is missing or has another value, the input list is returned
            // untouched.
            return accountList;
        }
    
    
    }
}
