/*
 * Registers an AutoMapper map that turns each DataRow into an IRWINUpdateResourceCapability,
 * reading columns by name, so a row lacking any referenced column makes the DataRow indexer throw.
 */
using AutoMapper;
using System.Data;
using TorveLia.IRWIN.Models;
using TorveLia.IRWIN.Utility;
using System;

namespace TorveLia.IRWIN.Mapping
{
    /// <summary>
    /// Maps a DataRow of position and qualification columns to an IRWIN capability update record,
    /// with one record per row.
    /// </summary>
    public class CapabilityProfile : Profile
    {
        public CapabilityProfile()
        {
            // A PositionPriority of "1" gives IsPrimaryCapability 1, while null, "2" or any other
            // text gives 0. A DBNull GUID column becomes the formatted default Guid, but a
            // non-null value that does not parse as a Guid throws FormatException. IrwinCID and
            // GlobalID both come from QualGlobalID. A null expiration maps to null, and IsActive
            // and IsValid are set to 1 for every row.
            CreateMap<DataRow, IRWINUpdateResourceCapability>()
                .ForMember(d => d.IsPrimaryCapability, o => o.MapFrom(s => (s["PositionPriority"] != DBNull.Value && s["PositionPriority"].ToString() == "1") ? 1 : 0))
                .ForMember(d => d.IrwinCTID, o => o.MapFrom(s => s["JobGlobalID"] != DBNull.Value ? Formatter.FormatGuid<Guid>(new Guid(s["JobGlobalID"].ToString())) : Formatter.FormatGuid<Guid>(new Guid())))
                .ForMember(d => d.IrwinCID, o => o.MapFrom(s => s["QualGlobalID"] != DBNull.Value ? Formatter.FormatGuid<Guid>(new Guid(s["QualGlobalID"].ToString())) : Formatter.FormatGuid<Guid>(new Guid())))
                .ForMember(d => d.IrwinRID, o => o.MapFrom(s => s["PersonGlobalID"] != DBNull.Value ? Formatter.FormatGuid<Guid>(new Guid(s["PersonGlobalID"].ToString())) : Formatter.FormatGuid<Guid>(new Guid())))
                .ForMember(d => d.GlobalID, o => o.MapFrom(s => s["QualGlobalID"] != DBNull.Value ? Formatter.FormatGuid<Guid>(new Guid(s["QualGlobalID"].ToString())) : Formatter.FormatGuid<Guid>(new Guid())))
                .ForMember(d => d.Capacity, o => o.MapFrom(s => s["Capacity"]))
                .ForMember(d => d.DispatchLevel, o => o.MapFrom(s => s["DispatchLevel"]))
                .ForMember(d => d.CapabilityExpirationDate, o => o.MapFrom(s => s["QualExpEpochTime"] != DBNull.Value ? s["QualExpEpochTime"] : null))
                .ForMember(d => d.IncidentTypeEndorsement, o => o.MapFrom(s => s["IncidentTypeEndorsement"]))
                .ForMember(d => d.IsActive, o => o.MapFrom(_ => 1))
                .ForMember(d => d.IsValid, o => o.MapFrom(_ => 1))
                ;

        }
    }
}
