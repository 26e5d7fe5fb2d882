/*
 * Holds one editable tier of a recharge rule: a store-value mode paired with an amount-present
 * rule, both created empty, plus flags the view binds to for choosing between a bonus ratio and a
 * bonus amount. IsRate and IsMoney behave as a radio pair, and switching to one enables its input,
 * disables the other and clears the other mode's value.
 */
using Model;
using Model.MemberService;

namespace MemberManagement.ViewModel
{
    public class RuleModel : ModelsBase
    {

        private TMStoreValueMode _ruletmStoreValueMode = new TMStoreValueMode();
        public TMStoreValueMode RuleTMStoreValueMode
        {
            get { return _ruletmStoreValueMode; }
            set
            {
                _ruletmStoreValueMode = value;
                RaisePropertyChanged("RuleTMStoreValueMode");
            }
        }
        private TMAmountPresentRule _ruletmAmountPresentRule = new TMAmountPresentRule();
        public TMAmountPresentRule RuleTMAmountPresentRule
        {
            get { return _ruletmAmountPresentRule; }
            set
            {
                _ruletmAmountPresentRule = value;
                RaisePropertyChanged("RuleTMAmountPresentRule");
            }
        }
        /// <summary>
        /// Rows start in rate mode with the rate input enabled.
        /// </summary>
        private bool _isRate = true;
        public bool IsRate
        {
            get { return _isRate; }
            set
            {
                _isRate = value;
                RaisePropertyChanged("IsRate");
                // Choosing rate clears _present_amount so an amount entered in money mode is not
                // kept; setting IsRate to false alone changes nothing else.
                if (IsRate)
                {
                    IsMoney = false;
                    IsEnabledRate = true;
                    IsEnabledMoney = false;
                    RuleTMAmountPresentRule._present_amount = null;
                }
            }
        }
        private bool _isMoney;
        public bool IsMoney
        {
            get { return _isMoney; }
            set
            {
                _isMoney = value;
                RaisePropertyChanged("IsMoney");
                // Choosing money clears _ratio in the same way. The nested IsRate = false does not
                // loop back, because the IsRate setter only acts on true.
                if (IsMoney)
                {
                    IsRate = false;
                    IsEnabledRate = false;
                    IsEnabledMoney = true;
                    RuleTMStoreValueMode._ratio = null;
                }
            }
        }
        private bool _isEnabledRate = true;
        public bool IsEnabledRate
        {
            get { return _isEnabledRate; }
            set
            {
                _isEnabledRate = value;
                RaisePropertyChanged("IsEnabledRate");
            }
        }
        private bool _isEnabledMoney;
        public bool IsEnabledMoney
        {
            get { return _isEnabledMoney; }
            set
            {
                _isEnabledMoney = value;
                RaisePropertyChanged("IsEnabledMoney");
            }
        }

    }
}
