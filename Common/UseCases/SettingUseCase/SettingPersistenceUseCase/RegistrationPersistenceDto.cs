/*
 * Persisted data of one registration: code, descriptions, region, organisation and a remember-me
 * flag.
 */
using WorkSpacesClient.Common.Entity;

namespace WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase
{
    public class RegistrationPersistenceDto
    {
        public string RegistrationCode { get; set; }

        public string CustomDescription { get; set; }

        public string FriendlyRegionName { get; set; }

        public Region Region { get; set; }

        public string OrgName { get; set; }

        public bool RememberMeSetting { get; set; }

        /// <summary>
        /// Returns the custom description when it is non-empty; a null or empty description yields
        /// the registration code instead.
        /// </summary>
        public string CustomRegistrationData()
        {
            return string.IsNullOrEmpty(CustomDescription) ? RegistrationCode : CustomDescription;
        }
    }
}
