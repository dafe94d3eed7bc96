/*
 * Builds one AutoMapper mapper from five registered profiles at construction and uses it to
 * convert a DataRow into a caller-chosen type.
 */
using System.Web;
using TorveLia.IRWIN.Models;
using AutoMapper;
using System.Data;
using System.Linq.Expressions;

namespace TorveLia.IRWIN.Mapping
{
    public class MappingService
    {
        private MapperConfiguration config;
        private IMapper mapper;

        public MappingService()
        {
            config = new MapperConfiguration(a =>
            {
                a.AddProfile(new CapabilityProfile());
                a.AddProfile(new CredentialsProfile());
                a.AddProfile(new EnvironmentProfile());
                a.AddProfile(new PersonsToImportExperienceProfile());
                a.AddProfile(new ResourceProfile());
            });
            mapper = config.CreateMapper();
        }


        /// <summary>
        /// Succeeds only when a registered profile configures a DataRow-to-T map; otherwise
        /// AutoMapper throws at call time.
        /// </summary>
        public T MapTableToIRWINFormat<T>(DataRow row)
        {
            return mapper.Map<DataRow, T>(row);
        }

    }
}
