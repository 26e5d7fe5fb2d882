/*
 * Holds the paging and folio containers that server code fills and sends out. Page<T> pairs one
 * page of rows with the PageUtil it was read with. Balance<T> pairs folio rows with an
 * AccountStatistics. AccountStatistics keeps nullable totals that callers set through properties;
 * just before it is serialized, an OnSerializing hook computes the derived fields from those
 * totals. The derived fields have no properties, so they reach output only through a serializer
 * that writes fields and honors that hook.
 */
using System;
using System.Collections.Generic;

namespace MELREVIO.Server.Models.Utils
{
    /// <summary>Paging request and state: page number, page size and the total row count found.</summary>
    [Serializable]
    public class PageUtil
    {
        private int _pageIndex;
        private int _pagesize;
        /// <summary>
        /// Unlike its neighbours this field is public, so direct writes, the TotalCount setter and
        /// setTotalCount all change the same value.
        /// </summary>
        public int _totalCount;

        /// <summary>
        /// Page index and page size stay zero, so PageCount returns 0 until Pagesize is set.
        /// </summary>
        public PageUtil()
        {
        }

        /// <summary>
        /// Only the index is set; Pagesize is still zero here.
        /// </summary>
        public PageUtil(int pageIndex)
        {
            _pageIndex = pageIndex;
        }

        public int PageIndex
        {
            get { return _pageIndex; }
            set { _pageIndex = value; }
        }

        public int Pagesize
        {
            get { return _pagesize; }
            set { _pagesize = value; }
        }

        public int TotalCount
        {
            get { return _totalCount; }
            set { _totalCount = value; }
        }

        /// <summary>Number of pages that TotalCount rows fill at Pagesize rows each.</summary>
        public int PageCount
        {
            // Ceiling division: 25 rows at 10 per page gives (25+9)/10 = 3, 20 rows gives 29/10 =
            // 2, and 0 rows gives 0. A page size of zero or less returns 0 instead of dividing.
            get { return _pagesize > 0 ? (_totalCount + _pagesize - 1) / _pagesize : 0; }
        }

        /// <summary>
        /// Same effect as the TotalCount setter.
        /// </summary>
        public void setTotalCount(int totalCount)
        {
            _totalCount = totalCount;
        }
    }

    /// <summary>One page of rows with the paging state it was read with.</summary>
    [Serializable]
    public class Page<T>
    {
        private IList<T> _list;
        /// <summary>
        /// Neither member is created here, so both are null until a caller assigns them.
        /// </summary>
        private PageUtil _pageUtil;

        public IList<T> List
        {
            get { return _list; }
            set { _list = value; }
        }

        public PageUtil pageUtil
        {
            get { return _pageUtil; }
            set { _pageUtil = value; }
        }
    }

    /// <summary>A folio: its account rows and the running totals per payment kind.</summary>
    [Serializable]
    public class Balance<T>
    {
        private IList<T> _list;
        private AccountStatistics _tuOrderAcc;

        public Balance()
        {
            // TuOrderAcc is never null right after construction, while List still starts null.
            _tuOrderAcc = new AccountStatistics();
        }

        public IList<T> List
        {
            get { return _list; }
            set { _list = value; }
        }

        public AccountStatistics TuOrderAcc
        {
            get { return _tuOrderAcc; }
            set { _tuOrderAcc = value; }
        }
    }

    /// <summary>Totals of a folio per payment kind (cash, bank card, member card, deposit, …).</summary>
    [Serializable]
    public class AccountStatistics
    {
        private decimal? _cy;
        private decimal? _djq;
        private decimal? _exist_deposit;
        private decimal? _ff;
        private decimal? _grc;
        private decimal? _groupc;
        private decimal? _groupr;
        private decimal? _grr;
        private decimal? _hydb;
        private decimal? _hyk;
        private decimal? _md;
        private decimal? _medi;
        private decimal? _qtsk;
        private decimal? _sp;
        private decimal? _third;
        private decimal? _unit;
        private decimal? _wx_pay;
        private decimal? _xj;
        private decimal? _yhk;
        private decimal? _ysq;
        private decimal? _zdy;
        private decimal? _zfb_pay;
        private decimal? _zp;
        private decimal? _wx_zfb_pay;
        private decimal? _zxf;
        private decimal? _zsk;
        private decimal? _other_receivables;
        private decimal? _ye;
        private string _ys_yt;
        private decimal? _dis_ye;

        /// <summary>
        /// The figures the folio shows besides the totals, taken from them as the folio goes out: consumption
        /// (room charges and sales), receipts, the third-party, personal-ledger and team-paid charges, and the balance
        /// (receipts less those charges), to refund when above zero, otherwise to collect.
        /// </summary>
        [global::System.Runtime.Serialization.OnSerializing]
        private void Derive(global::System.Runtime.Serialization.StreamingContext context)
        {
            // A null total counts as zero throughout, so every derived field gets a value even
            // when nothing was set.
            _wx_zfb_pay = (_wx_pay ?? 0) + (_zfb_pay ?? 0);
            _zxf = (_ff ?? 0) + (_sp ?? 0);
            // Only these five sums make up receipts; totals such as Cy, Djq, Md or ExistDeposit do
            // not enter any derived figure.
            _zsk = (_xj ?? 0) + (_yhk ?? 0) + (_hyk ?? 0) + (_qtsk ?? 0) + _wx_zfb_pay;
            _other_receivables = (_third ?? 0) + (_grc ?? 0) + (_groupc ?? 0);
            // Every operand is non-null by now, so _ye always has a value. For example, receipts
            // 500, consumption 300 and other charges 50 give 150, which takes the first label;
            // receipts 200 instead give -150 and the second label.
            _ye = _zsk - _zxf - _other_receivables;
            // A balance of exactly zero is not above zero, so it takes the second label.
            _ys_yt = _ye > 0 ? "应退" : "应收";
            // Absolute value of the balance: both 150 and -150 give 150, leaving the sign to be
            // carried by _ys_yt.
            _dis_ye = _ye > 0 ? _ye : -_ye;
        }

        /// <summary>
        /// Only the input totals have properties, and changing them does not refresh the derived
        /// fields until the next serialization.
        /// </summary>
        public decimal? Cy { get { return _cy; } set { _cy = value; } }
        public decimal? Djq { get { return _djq; } set { _djq = value; } }
        public decimal? ExistDeposit { get { return _exist_deposit; } set { _exist_deposit = value; } }
        public decimal? Ff { get { return _ff; } set { _ff = value; } }
        public decimal? Grc { get { return _grc; } set { _grc = value; } }
        public decimal? Groupc { get { return _groupc; } set { _groupc = value; } }
        public decimal? Groupr { get { return _groupr; } set { _groupr = value; } }
        public decimal? Grr { get { return _grr; } set { _grr = value; } }
        public decimal? Hydb { get { return _hydb; } set { _hydb = value; } }
        public decimal? Hyk { get { return _hyk; } set { _hyk = value; } }
        public decimal? Md { get { return _md; } set { _md = value; } }
        public decimal? Medi { get { return _medi; } set { _medi = value; } }
        public decimal? Qtsk { get { return _qtsk; } set { _qtsk = value; } }
        public decimal? Sp { get { return _sp; } set { _sp = value; } }
        public decimal? Third { get { return _third; } set { _third = value; } }
        public decimal? Unit { get { return _unit; } set { _unit = value; } }
        public decimal? WxPay { get { return _wx_pay; } set { _wx_pay = value; } }
        public decimal? Xj { get { return _xj; } set { _xj = value; } }
        public decimal? Yhk { get { return _yhk; } set { _yhk = value; } }
        public decimal? Ysq { get { return _ysq; } set { _ysq = value; } }
        public decimal? Zdy { get { return _zdy; } set { _zdy = value; } }
        public decimal? ZfbPay { get { return _zfb_pay; } set { _zfb_pay = value; } }
        public decimal? Zp { get { return _zp; } set { _zp = value; } }
    }
}
