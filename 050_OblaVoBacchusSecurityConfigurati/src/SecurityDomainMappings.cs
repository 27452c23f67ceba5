/*
 * Builds one AutoMapper configuration that turns security, occurrence, document and incident
 * domain objects into their Poco counterparts, and stores the compiled mapper in a static
 * property. The security maps spell out how collections and join-entity keys translate. The other
 * groups rely on AutoMapper matching properties by name.
 */
using AutoMapper;
using OblaVo.Bacchus.Security.Domain;
using System.Linq;

namespace OblaVo.Bacchus.Security.Configuration
{
    public class SecurityDomainMappings
    {
        /// <summary>
        /// The mapper built from the maps below. Map must run before any Mapper.Map call.
        /// Every map here is application-wide.
        /// </summary>
        public static IMapper Mapper { get; private set; }

        public static void Map()
        {
            // The lambda parameter named Mapper is the configuration expression, not the static
            // property, so every CreateMap call inside goes to it. The property is assigned only
            // after CreateMapper returns, and calling Map again replaces it with a new mapper.
            Mapper = new MapperConfiguration(Mapper => {
			//Security
			Mapper.CreateMap<Permission, Poco.Permission>();
			// Cast is lazy, so each element is converted to Permission only when the map runs. An
			// element of another type then throws InvalidCastException.
			Mapper.CreateMap<DynamicRole, Poco.DynamicRole>()
                .ForMember(dest => dest.Permissions, opt => opt.MapFrom(src => src.Permissions.Cast<Permission>()));

			Mapper.CreateMap<Domain.StaticRole, Poco.StaticRole>()
                .ForMember(dest => dest.Permissions, opt => opt.MapFrom(src => src.Permissions.Cast<Permission>()))
                .ForMember(dest => dest.Users, opt => opt.MapFrom(src => src.UserAccounts.Cast<UserStaticRole>()))
                .ForMember(dest => dest.ParentStaticRoles, opt => opt.MapFrom(src => src.ParentStaticRoles.Cast<StaticRoleParentStaticRole>()));
                
			// The related role sits on the join entity's Key, so it is read from there rather than
			// matched by name.
			Mapper.CreateMap<StaticRoleParentStaticRole, Poco.ParentStaticRole>()
				.ForMember(dest => dest.StaticRole, opt => opt.MapFrom(src => src.Key.ParentStaticRole));

			Mapper.CreateMap<UserStaticRole, Poco.UserStaticRole>()
				.ForMember(dest => dest.StaticRole, opt => opt.MapFrom(src => src.Key.StaticRole))
				.ForMember(dest => dest.User, opt => opt.MapFrom(src => src.Key.UserAccount));
  		
			// Both collections depend on the Permission and UserStaticRole maps registered above
			// to map their elements.
			Mapper.CreateMap<UserAccount, Poco.UserAccount>()
				.ForMember(dest => dest.Permissions, opt => opt.MapFrom(src => src.Permissions.Cast<Permission>()))
				.ForMember(dest => dest.StaticRoles, opt => opt.MapFrom(src => src.StaticRoles.Cast<UserStaticRole>()));

			//Occurrences
			Mapper.CreateMap<Occurrence, Poco.Occurrence>();
			Mapper.CreateMap<OccurrenceIncident, Poco.OccurrenceIncident>();
			Mapper.CreateMap<OccurrenceIncidentNote, Poco.OccurrenceIncidentNote>();
			Mapper.CreateMap<OccurrenceIncidentRiskAssessment, Poco.OccurrenceIncidentRiskAssessment>();
			Mapper.CreateMap<OccurrenceIncidentStage, Poco.OccurrenceIncidentStage>();
			Mapper.CreateMap<OccurrenceIncidentStageAction, Poco.OccurrenceIncidentStageAction>();

			//Documents
			Mapper.CreateMap<Document, Poco.Document>();
			Mapper.CreateMap<DocumentRevision, Poco.DocumentRevision>();
			Mapper.CreateMap<DocumentAction, Poco.DocumentAction>();
			Mapper.CreateMap<DocumentNote, Poco.DocumentNote>();
            Mapper.CreateMap<DocumentReview, Poco.DocumentReview>();
            Mapper.CreateMap<DocumentReviewAction, Poco.DocumentReviewAction>();
            Mapper.CreateMap<DocumentChangeRequest, Poco.DocumentChangeRequest>();
            Mapper.CreateMap<DocumentCopyHolder, Poco.DocumentCopyHolder>();
            Mapper.CreateMap<DocumentNotifiedOnly, Poco.DocumentNotifiedOnly>();
			Mapper.CreateMap<DocumentApprovalItem, Poco.DocumentApprovalItem>();
			Mapper.CreateMap<DocumentApprovalCycle, Poco.DocumentApprovalCycle>();
			Mapper.CreateMap<DocumentDepartment, Poco.DocumentDepartment>();

			//Incidents
			Mapper.CreateMap<Incident, Poco.Incident>();
			Mapper.CreateMap<IncidentNote, Poco.IncidentNote>();
			Mapper.CreateMap<IncidentStage, Poco.IncidentStage>();
			Mapper.CreateMap<IncidentStageAction, Poco.IncidentStageAction>();
            }).CreateMapper();
		}
    }
}
