using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Service
{
    /// <summary>
    /// Base of the services and their helpers: gives them the names their code uses for the
    /// business facade and the logged-in user, whatever namespaces a piece imports.
    /// </summary>
    public class BaseService
    {
        /// <summary>The business facade as <c>BusinessDataAccessFacade.BusinessFacade</c>.</summary>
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

        /// <summary>The business facade as <c>BusinessFacade</c>.</summary>
        public class BusinessFacade : global::MELREVIO.Server.BusinessDataAccessFacade.BusinessFacade
        {
            protected BusinessFacade()
            {
            }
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
