namespace MemberManagement.ViewModel
{
    /// <summary>
    /// One entry of the project filter of the member-card transaction query: the name shown and the
    /// settlement project code it filters by (null for all).
    /// </summary>
    public class ProjectModel
    {
        public string ProjectName { get; set; }

        public string ProjectType { get; set; }
    }
}
