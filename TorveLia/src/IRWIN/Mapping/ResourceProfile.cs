/*
 * Defines how AutoMapper builds an IRWINUpdateResource from one DataRow. Each destination property
 * reads a named column, and several column names differ from the property names. Nullable columns
 * are checked against DBNull before conversion, and the last few properties get constants that
 * ignore the row.
 */
using System;
using System.Data;
using AutoMapper;
using TorveLia.IRWIN.Models;
using TorveLia.IRWIN.Utility;

namespace TorveLia.IRWIN.Mapping
{
    public sealed class ResourceProfile : Profile
    {
        public ResourceProfile()
        {
            // The DataRow indexer throws if a named column is missing from the row's table, so
            // every column named below must be present.
            IMappingExpression<DataRow, IRWINUpdateResource> map = CreateMap<DataRow, IRWINUpdateResource>();

            map.ForMember(d => d.NameFirst, o => o.MapFrom(s => s["FirstName"]));
            map.ForMember(d => d.NameLast, o => o.MapFrom(s => s["LastName"]));
            map.ForMember(d => d.NameMiddle, o => o.MapFrom(s => s["MiddleName"]));
            map.ForMember(d => d.BirthMonthDay, o => o.MapFrom(s => s["BirthMonthDay"]));
            map.ForMember(d => d.ProviderUnit, o => o.MapFrom(s => s["ProviderUnit"]));
            // Both dispatch-unit properties come from the single DispatchUnit column.
            map.ForMember(d => d.CurrentDispatchUnit, o => o.MapFrom(s => s["DispatchUnit"]));
            map.ForMember(d => d.HomeDispatchUnit, o => o.MapFrom(s => s["DispatchUnit"]));
            map.ForMember(d => d.HomeUnit, o => o.MapFrom(s => s["HomeUnit"]));
            map.ForMember(d => d.EmploymentCategoryCode, o => o.MapFrom(s => s["EmploymentCategoryCode"]));
            map.ForMember(d => d.JetPort, o => o.MapFrom(s => s["PrimaryJetPort"]));
            map.ForMember(d => d.PrimaryEmail, o => o.MapFrom(s => s["Email"]));
            map.ForMember(d => d.PrimaryPhone, o => o.MapFrom(s => s["WorkPhone1"]));
            map.ForMember(d => d.SecondaryPhone, o => o.MapFrom(s => s["CellPhone"]));
            map.ForMember(d => d.ManagerContactInfo, o => o.MapFrom(s => s["ManagerContactInfo"]));
            map.ForMember(d => d.FitnessLevel, o => o.MapFrom(s => s["FitnessLevel"]));
            // The raw value or null is passed on, and AutoMapper converts it to the destination
            // type.
            map.ForMember(d => d.FitnessExpirationDate, o => o.MapFrom(s => s["FitnessExpEpochTime"] != DBNull.Value ? s["FitnessExpEpochTime"] : null));
            // A DBNull ClearinghouseID maps to null. Otherwise Convert.ToInt32 runs, which throws
            // on non-numeric text.
            map.ForMember(d => d.ResourceClearinghouseID, o => o.MapFrom(s => s["ClearinghouseID"] != DBNull.Value ? (int?)Convert.ToInt32(s["ClearinghouseID"]) : null));
            map.ForMember(d => d.GeneralStatus, o => o.MapFrom(s => s["Availability"]));
            // The column's text must parse as a Guid or the constructor throws. DBNull instead
            // formats a default-constructed Guid, so a value is always produced.
            map.ForMember(d => d.IrwinRID, o => o.MapFrom(s => s["IRWINGlobalID"] != DBNull.Value ? Formatter.FormatGuid(new Guid(s["IRWINGlobalID"].ToString())) : Formatter.FormatGuid(new Guid())));
            map.ForMember(d => d.GlobalID, o => o.MapFrom(s => s["IRWINGlobalID"] != DBNull.Value ? Formatter.FormatGuid(new Guid(s["IRWINGlobalID"].ToString())) : Formatter.FormatGuid(new Guid())));
            // These values are fixed for every row regardless of its contents.
            map.ForMember(d => d.ResourceKind, o => o.MapFrom(_ => "Overhead"));
            map.ForMember(d => d.IsValid, o => o.MapFrom(_ => 1));
            map.ForMember(d => d.IsValid, o => o.MapFrom(_ => 1));
            map.ForMember(d => d.IsLocationTrackingEnabled, o => o.MapFrom(_ => 0));
            map.ForMember(d => d.IsQuarantined, o => o.MapFrom(_ => 0));
        }
    }
}
