/*
 * Builds one AutoMapper mapper that turns business objects from the administration, incident,
 * occurrence, document and non-conformance areas into security DTOs. Map creates a single
 * MapperConfiguration and passes its configuration expression to five private helpers, each of
 * which registers its own type pairs. The built IMapper is stored in the static Mapper property,
 * which stays null until Map has run. Source collections are passed through Cast<T>() inside
 * MapFrom so their elements are seen as the concrete item type. AutoMapper then converts each
 * element with the map registered for that type elsewhere in this class.
 */
using System.Linq;
using AutoMapper;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Documents;
using OblaVo.Bacchus.Security.DTO.Admin;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Security.DTO.Documents;
using OblaVo.Bacchus.BusinessObjects.Occurrences;
using OblaVo.Bacchus.Security.DTO.Occurrences;
using OblaVo.Bacchus.BusinessObjects.Incidents;
using OblaVo.Bacchus.Security.DTO.NonConformance;
using OblaVo.Bacchus.Security.DTO.Incidents;

namespace OblaVo.Bacchus.Security.Configuration
{
    public class SecurityUnitOfWorkMappings
    {
        /// <summary>
        /// The mapper built from every source-to-DTO map below. Map runs once before any
        /// Mapper.Map call; calling it again builds the same type pairs anew.
        /// </summary>
        public static IMapper Mapper { get; private set; }

        /// <summary>
        /// Each call builds a new configuration and replaces Mapper, while code that already holds
        /// the old IMapper keeps using it. Inside the lambda, the parameter named Mapper hides the
        /// static property, so the helpers receive the configuration expression rather than an
        /// IMapper. Maps may be registered in any order, because AutoMapper resolves element maps
        /// such as DocumentAction to DocumentActionDTO only when CreateMapper builds the mapper.
        /// </summary>
        public static void Map()
        {
            Mapper = new MapperConfiguration(Mapper => {
            MapAdmin(Mapper);
            MapIncidents(Mapper);
            MapOccurrences(Mapper);
            MapDocuments(Mapper);
            MapNonConformances(Mapper);
            }).CreateMapper();
         }

        private static void MapAdmin(IMapperConfigurationExpression Mapper)
        {
            // Condition has no source member of the same name, so it is filled from StateDef. All
            // other members are paired by name.
            Mapper.CreateMap<Permission, PermissionDTO>()
                .ForMember
                (dest => dest.Condition, opt => opt.MapFrom
                         (src => src.StateDef)
                );

            // ParentStaticRoles is filled from the source's StaticRoles collection, not from a
            // member with a matching name. Each collection is cast so its items go through the
            // StaticRoleUserAccount, Permission and StaticRoleStaticRole maps.
            Mapper.CreateMap<StaticRole, StaticRoleDTO>()
                .ForMember
                (dest => dest.UserAccounts, opt => opt.MapFrom
                         (src => src.UserAccounts.Cast<StaticRoleUserAccount>()))

                .ForMember
                (dest => dest.Permissions, opt => opt.MapFrom
                         (src => src.Permissions.Cast<Permission>())

                 )

                .ForMember
                (dest => dest.ParentStaticRoles, opt => opt.MapFrom
                         (src => src.StaticRoles.Cast<StaticRoleStaticRole>())
                 );

            Mapper.CreateMap<StaticRoleUserAccount, StaticRoleUserDTO>();

            // Deputies is read from the source member spelled Deputys, which matching by name
            // alone would not pair with it. Each of the three collections is converted item by
            // item through its element map.
            Mapper.CreateMap<UserAccount, UserAccountDTO>()
                .ForMember
                (dest => dest.StaticRoles, opt => opt.MapFrom
                         (src => src.StaticRoles.Cast<UserStaticRole>())
                )
                .ForMember
                (dest => dest.Permissions, opt => opt.MapFrom
                         (src => src.Permissions.Cast<Permission>())
                )
                .ForMember
                (dest => dest.Deputies, opt => opt.MapFrom
                         (src => src.Deputys.Cast<Deputy>())
                );

            Mapper.CreateMap<UserStaticRole, UserStaticRoleDTO>();

            Mapper.CreateMap<StaticRoleStaticRole, ParentStaticRoleDTO>();

            // ObjectType is an explicit enum cast, which keeps the numeric value. For example, a
            // source value of 2 becomes whichever Security.Common.SecurableObjectType member has
            // the value 2, so both enums must give the same numbers to the same meanings.
            Mapper.CreateMap<DynamicRole, DynamicRoleDTO>()
                .ForMember
                (dest => dest.Permissions, opt => opt.MapFrom
                         (src => src.Permissions.Cast<Permission>())
                )

                .ForMember
                (dest => dest.ObjectType, opt => opt.MapFrom
                         (src => (OblaVo.Bacchus.Security.Common.SecurableObjectType)src.SecurableObjectType)
                );

            Mapper.CreateMap<UserStaticRole, UserStaticRoleDTO>();

            Mapper.CreateMap<Department, DepartmentDTO>();

            Mapper.CreateMap<Deputy, DeputyDTO>();

        }

        /// <summary>
        /// All five OccurrenceIncident types are mapped member by member by name, with no custom
        /// rules.
        /// </summary>
        private static void MapIncidents(IMapperConfigurationExpression Mapper)
        {
            Mapper.CreateMap<OccurrenceIncident, OccurrenceIncidentDTO>();
            Mapper.CreateMap<OccurrenceIncidentStage, OccurrenceIncidentStageDTO>();
            Mapper.CreateMap<OccurrenceIncidentNote, OccurrenceIncidentNoteDTO>();
            Mapper.CreateMap<OccurrenceIncidentRiskAssessment, OccurrenceIncidentRiskAssessmentDTO>();
            Mapper.CreateMap<OccurrenceIncidentAction, OccurrenceIncidentActionDTO>();
        }

        private static void MapOccurrences(IMapperConfigurationExpression Mapper)
        {
            // Occurrence has no custom rules, so members are copied by name only.
            Mapper.CreateMap<Occurrence, OccurrenceDTO>();
        }

        private static void MapDocuments(IMapperConfigurationExpression Mapper)
        {
            // Each DTO list is filled from a source member ending in Collection, and its elements
            // are cast so the per-item maps below apply. For example, Actions receives each
            // DocumentAction converted by the DocumentAction map. Reviews and ApprovalCycles go
            // one level deeper through their own collection rules.
            Mapper.CreateMap<Document, DocumentDTO>()
               .ForMember
               (dest => dest.Actions, opt => opt.MapFrom
                       (src => src.DocumentActionsCollection.Cast<DocumentAction>())
               )
              .ForMember
               (dest => dest.Notes, opt => opt.MapFrom
                       (src => src.DocumentNotesCollection.Cast<DocumentNote>())
               )
               .ForMember
               (dest => dest.ChangeRequests, opt => opt.MapFrom
                       (src => src.ChangeRequestsCollection.Cast<ChangeRequest>())
               )
               .ForMember
               (dest => dest.Reviews, opt => opt.MapFrom
                       (src => src.DocumentReviewsCollection.Cast<DocumentReview>())
               )
               .ForMember
               (dest => dest.ApprovalCycles, opt => opt.MapFrom
                       (src => src.ApprovalCyclesCollection.Cast<ApprovalCycle>())
               )
               .ForMember
               (dest => dest.CopyHolders, opt => opt.MapFrom
                       (src => src.CopyHoldersCollection.Cast<CopyHolder>())
               )
               .ForMember
               (dest => dest.NotifiedOnlys, opt => opt.MapFrom
                       (src => src.NotifiedOnlyCollection.Cast<NotifiedOnly>())
               )
               .ForMember
               (dest => dest.DocumentDepartments, opt => opt.MapFrom
                       (src => src.DocumentRelatedDepartmentsCollection.Cast<DocumentRelatedDepartment>())
               );

            Mapper.CreateMap<DocumentAction, DocumentActionDTO>();
            Mapper.CreateMap<DocumentNote, DocumentNoteDTO>();

            // This map is used for each item in a Document's Reviews. It in turn converts every
            // DocumentReviewAction, which gives the nesting Document, then review, then review
            // action.
            Mapper.CreateMap<DocumentReview, DocumentReviewDTO>()
               .ForMember
               (dest => dest.ReviewActions, opt => opt.MapFrom
                       (src => src.DocumentReviewActionsCollection.Cast<DocumentReviewAction>())
               );
            Mapper.CreateMap<DocumentReviewAction, DocumentReviewActionDTO>();

            Mapper.CreateMap<ApprovalItem, ApprovalItemDTO>();

            Mapper.CreateMap<ChangeRequest, ChangeRequestDTO>();
            Mapper.CreateMap<CopyHolder, CopyHolderDTO>();
            Mapper.CreateMap<NotifiedOnly, NotifiedOnlyDTO>();

            // Unlike the other collection rules, this one materialises the cast items with ToList
            // before AutoMapper converts each of them through the ApprovalItem map.
            Mapper.CreateMap<ApprovalCycle, ApprovalCycleDTO>()
              .ForMember
               (dest => dest.ApprovalItems, opt => opt.MapFrom
                       (src => src.ApprovalItemsCollection.Cast<ApprovalItem>().ToList())
               );
            Mapper.CreateMap<DocumentRelatedDepartment, DocumentDepartmentDTO>();
        }

        private static void MapNonConformances(IMapperConfigurationExpression Mapper)
        {
            // Notes and Stages come from the two Collection members. Stages then carry their own
            // actions through the IncidentStage map, which gives the nesting Incident, then stage,
            // then action.
            Mapper.CreateMap<Incident, IncidentDTO>()
                .ForMember
                (dest => dest.Notes, opt => opt.MapFrom
                         (src => src.IncidentNotesCollection.Cast<IncidentNote>())
                 )
                .ForMember
                (dest => dest.Stages, opt => opt.MapFrom
                         (src => src.IncidentStagesCollection.Cast<IncidentStage>())
                 );

            Mapper.CreateMap<IncidentNote, IncidentNoteDTO>();

            // Actions is taken from IncidentStageActionsCollection, and each item is converted by
            // the IncidentStageAction map that follows.
            Mapper.CreateMap<IncidentStage, IncidentStageDTO>()
                .ForMember
                (dest => dest.Actions, opt => opt.MapFrom
                         (src => src.IncidentStageActionsCollection.Cast<IncidentStageAction>()));

            Mapper.CreateMap<IncidentStageAction, IncidentStageActionDTO>();
        }

    }
}
