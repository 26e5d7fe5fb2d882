namespace Backstage.Control
{
    // The part's own controls live here; the view models name this namespace in their usings.
}

namespace Backstage.View.HotelServiceManage
{
    // Hotel service screens; OperatorRightsManageVM names this namespace in its usings.
}

namespace Backstage.View.OperatorManagent
{
    // Operator screens; OperatorRightsManageVM names this namespace in its usings.
}
