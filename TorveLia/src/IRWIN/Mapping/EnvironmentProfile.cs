/*
 * Converts a database row into an IRWINEnvironment by reading each destination member from the
 * column of the same name, so the row must carry every listed column. SystemID is the only member
 * that gets more than a copy: its text is parsed as a Guid and passed through
 * Formatter.FormatGuid.
 */
using System;
using System.Web;
using AutoMapper;
using TorveLia.IRWIN.Models;
using System.Data;
using TorveLia.IRWIN.Utility;

namespace TorveLia.IRWIN.Mapping
{
  public class EnvironmentProfile : Profile
  {
    public EnvironmentProfile()
    {
      // Columns are looked up by name, so a result set missing any of them makes the DataRow
      // indexer throw when the row is mapped.
      CreateMap<DataRow, IRWINEnvironment>()
        .ForMember(d => d.EnvironmentID, o => o.MapFrom(s => s["EnvironmentID"]))
        .ForMember(d => d.EnvironmentCode, o => o.MapFrom(s => s["EnvironmentCode"]))
        .ForMember(d => d.BaseUrl, o => o.MapFrom(s => s["BaseUrl"]))
        .ForMember(d => d.IncidentPath, o => o.MapFrom(s => s["IncidentPath"]))
        .ForMember(d => d.ResourcePath, o => o.MapFrom(s => s["ResourcePath"]))
        .ForMember(d => d.TokenPath, o => o.MapFrom(s => s["TokenPath"]))
        .ForMember(d => d.Incident, o => o.MapFrom(s => s["Incident"]))
        .ForMember(d => d.Person, o => o.MapFrom(s => s["Person"]))
        .ForMember(d => d.Experience, o => o.MapFrom(s => s["Experience"]))
        .ForMember(d => d.Capability, o => o.MapFrom(s => s["Capability"]))
        .ForMember(d => d.CapabilityType, o => o.MapFrom(s => s["CapabilityType"]))
        .ForMember(d => d.ResourceConflict, o => o.MapFrom(s => s["ResourceConflict"]))
        .ForMember(d => d.SystemID, o => o.MapFrom(s => (s["SystemID"] != DBNull.Value ? Formatter.FormatGuid(new System.Guid(s["SystemID"].ToString())) : Formatter.FormatGuid(new System.Guid()))))
        ;
    }
  }

}
