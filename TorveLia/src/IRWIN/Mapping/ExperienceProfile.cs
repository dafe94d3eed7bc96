/*
 * Converts a database row into an IRWINExperience. Several members come from columns with
 * different names, the three GUID columns are parsed and formatted or left null when DBNull,
 * IsValid is fixed, and GlobalID is picked from two of those GUID columns.
 */
using System;
using AutoMapper;
using System.Data;
using TorveLia.IRWIN.Models;
using TorveLia.IRWIN.Utility;

namespace TorveLia.IRWIN.Mapping
{
  public sealed class ExperienceProfile : Profile
  {
    public ExperienceProfile()
    {
      CreateMap<DataRow, IRWINExperience>()
      .ForMember(d => d.Evaluation, o => o.MapFrom(s => s["EvaluationAbbr"]))
      .ForMember(d => d.EvaluationComments, o => o.MapFrom(s => s["Comments"]))
      .ForMember(d => d.ExperienceFromDate, o => o.MapFrom(s => s["ExperienceDate"]))
      .ForMember(d => d.ExperienceToDate, o => o.MapFrom(s => s["ExperienceToDate"]))
      .ForMember(d => d.IrwinEID, o => o.MapFrom(s => (s["IRWINEID"] != DBNull.Value ? Formatter.FormatGuid(new System.Guid(s["IRWINEID"].ToString())) : null)))
      .ForMember(d => d.IrwinID, o => o.MapFrom(s => (s["IRWINID"] != DBNull.Value ? Formatter.FormatGuid(new System.Guid(s["IRWINID"].ToString())) : null)))
      .ForMember(d => d.IrwinCID, o => o.MapFrom(s => (s["IRWINCID"] != DBNull.Value ? Formatter.FormatGuid(new System.Guid(s["IRWINCID"].ToString())) : null)))
      .ForMember(d => d.IsValid, o => o.MapFrom(_ => 1))
      .ForMember(d => d.GlobalID, o => o.MapFrom(s => (s["IRWINID"] != DBNull.Value ? Formatter.FormatGuid(new System.Guid(s["IRWINID"].ToString())) : (s["IRWINEID"] != DBNull.Value ? Formatter.FormatGuid(new System.Guid(s["IRWINEID"].ToString())) : null))));
    }
  }
}
