/*
 * Describes projects with their organization and subscription plan, and decides whether the
 * current user may create models in a project.
 */
namespace Obtevia
{
    public class ProjectViewArray
    {
        public ProjectView[] Data { get; set; }
    }

    public class ProjectView
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string CurrentUserAccess { get; set; }
        public bool IsSampleProject { get; set; }
        public int ModelCount { get; set; }
        public OrganizationView Organization { get; set; }

        public override string ToString()
        {
            return Name;
        }

        public bool CanCreateModels()
        {
            // The model limit is checked first. With a limit of 5 and ModelCount 5, the method
            // returns false. An unlimited plan skips this check whatever Value holds.
            if (!Organization.SubscriptionPlan.MaxModelsPerProject.IsUnlimited
                && Organization.SubscriptionPlan.MaxModelsPerProject.Value <= ModelCount)
            {
                return false;
            }

            // Sample projects are refused. Only the exact, case-sensitive access strings
            // "Contributor" and "Owner" pass, and a null Organization, plan, limit or access
            // string throws.
            return !IsSampleProject && ((CurrentUserAccess.Equals("Contributor") || CurrentUserAccess.Equals("Owner")));
        }
    }

    public class OrganizationView
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public SubscriptionPlanView SubscriptionPlan { get; set; }
    }

    public class SubscriptionPlanView
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public SubscriptionLimitView<int> MaxModelsPerProject { get; set; }
        public SubscriptionLimitView<int> MaxProjects { get; set; }
        public SubscriptionLimitView<int> MaxPortFolioSizeInSquareMeters { get; set; }
        public bool CanExportModels { get; set; }
        public bool HasCustomizations { get; set; }
        public SubscriptionLimitView<string> VersionHistoryPeriod { get; set; }
    }

    /// <summary>
    /// Value counts only when IsUnlimited is false, as CanCreateModels shows.
    /// </summary>
    public class SubscriptionLimitView<T>
    {
        public T Value { get; set; }
        public bool IsUnlimited { get; set; }
    }
}
