/*
 * Defines AutoMapper profiles that turn a DataRow into an IRWINCredentials or a
 * PersonsToImportExperience by reading each column by name. A column missing from the row's table
 * makes the DataRow indexer throw during mapping.
 */
using System;
using AutoMapper;
using TorveLia.IRWIN.Models;
using System.Data;

namespace TorveLia.IRWIN.Mapping
{
    public class CredentialsProfile : Profile
    {
        public CredentialsProfile()
        {
            CreateMap<DataRow, IRWINCredentials>()
                .ForMember(d => d.Username, o => o.MapFrom(s => s["Username"]))
                .ForMember(d => d.Password, o => o.MapFrom(s => s["Password"]))
                .ForMember(d => d.CertificateKey, o => o.MapFrom(s => s["CertificateKey"]));
        }
    }

    public class PersonsToImportExperienceProfile : Profile
    {
        public PersonsToImportExperienceProfile()
        {
            CreateMap<DataRow, PersonsToImportExperience>()
                .ForMember(d => d.PersonID, o => o.MapFrom(s => s["PersonID"]))
                .ForMember(d => d.IRWINGlobalID, o => o.MapFrom(s => s["IRWINGlobalID"]))
                .ForMember(d => d.LastExperienceImportDate, o => o.MapFrom(s => s["LastExperienceImportDate"] != DBNull.Value  ? s["LastExperienceImportDate"] : null))
                .ForMember(d => d.QualificationID, o => o.MapFrom(s => s["QualificationID"]))
                .ForMember(d => d.QualificationIRWINID, o => o.MapFrom(s => s["QualificationIRWINID"]))
                .ForMember(d => d.JobID, o => o.MapFrom(s => s["JobID"]));                
        }
    }
}
