namespace MELREVIO.Server.BusinessDataAccessFacade
{
    /// <summary>
    /// The business objects, one static field per business class, added by each area in a file of
    /// its own (e.g. Room/BusinessFacade.Room.cs):
    /// <c>public partial class BusinessFacade { public static readonly IXBusiness XBusiness = new XBusiness(); }</c>.
    /// Not static, so that the names the service code uses (global <c>BusinessDataAccessFacade.BusinessFacade</c>,
    /// the service base class's <c>BusinessFacade</c>) can derive from it and reach the same fields.
    /// </summary>
    public partial class BusinessFacade
    {
        protected BusinessFacade()
        {
        }
    }

    /// <summary>The facade as <c>MELREVIO.Server.BusinessDataAccessFacade.BusinessDataAccessFacade.BusinessFacade</c>.</summary>
    public class BusinessDataAccessFacade
    {
        protected BusinessDataAccessFacade()
        {
        }

        public class BusinessFacade : global::MELREVIO.Server.BusinessDataAccessFacade.BusinessFacade
        {
            protected BusinessFacade()
            {
            }
        }
    }
}

namespace BusinessDataAccessFacade
{
    /// <summary>The facade for code that imports the namespace BusinessDataAccessFacade.</summary>
    public class BusinessFacade : MELREVIO.Server.BusinessDataAccessFacade.BusinessFacade
    {
        protected BusinessFacade()
        {
        }
    }
}
