using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Service
{
    /// <summary>
    /// Base of the services and their helpers: gives them the names their code uses for the
    /// business facade and the logged-in user, whatever namespaces a piece imports.
    /// </summary>
    public class BaseService : BaseServiceNames
    {
        private static readonly BusinessDataAccessFacade Facade = new BusinessDataAccessFacade();

        /// <summary>The facade as a value, for helpers handed it (e.g. <c>new Checkin(this.BusinessDataAccessFacade)</c>).</summary>
        protected BusinessDataAccessFacade BusinessDataAccessFacade
        {
            get { return Facade; }
        }
    }

    /// <summary>
    /// The names the services use for the business facade and the logged-in user, whatever namespaces a piece
    /// imports; <see cref="BaseService"/> derives from it so that it can also hold the facade as a value.
    /// </summary>
    public class BaseServiceNames
    {
        /// <summary>Holds the name <c>BusinessDataAccessFacade</c> that <see cref="BusinessDataAccessFacade"/> inherits.</summary>
        public class FacadeNames
        {
            protected FacadeNames()
            {
            }

            public class BusinessDataAccessFacade : global::MELREVIO.Server.BusinessDataAccessFacade.BusinessDataAccessFacade
            {
                protected BusinessDataAccessFacade()
                {
                }
            }
        }

        /// <summary>
        /// The business facade as <c>BusinessDataAccessFacade.BusinessFacade</c> and
        /// <c>BusinessDataAccessFacade.BusinessDataAccessFacade.BusinessFacade</c>.
        /// </summary>
        public class BusinessDataAccessFacade : FacadeNames
        {
            internal BusinessDataAccessFacade()
            {
            }

            public class BusinessFacade : global::MELREVIO.Server.BusinessDataAccessFacade.BusinessFacade
            {
                protected BusinessFacade()
                {
                }
            }

            /// <summary>The data-access objects as <c>BusinessDataAccessFacade.DataAccessFacade</c>.</summary>
            public class DataAccessFacade : global::MELREVIO.Server.BusinessDataAccessFacade.DataAccessFacade
            {
                protected DataAccessFacade()
                {
                }
            }
        }

        /// <summary>The business facade as <c>BusinessFacade</c>.</summary>
        public class BusinessFacade : global::MELREVIO.Server.BusinessDataAccessFacade.BusinessFacade
        {
            protected BusinessFacade()
            {
            }
        }

        /// <summary>The server constants as <c>Constants</c>, whichever namespaces holding one a piece imports.</summary>
        public class Constants : global::MELREVIO.Server.Common.Constants
        {
        }

        /// <summary>The user of the calling session, or null.</summary>
        protected static THUser GetUser()
        {
            return global::MELREVIO.Server.Service.Common.User.GetUser();
        }

        /// <summary>The caller's user as <c>User.GetUser()</c>.</summary>
        protected static class User
        {
            /// <summary>The user of the calling session, or null.</summary>
            public static THUser GetUser()
            {
                return global::MELREVIO.Server.Service.Common.User.GetUser();
            }
        }
    }
}
