/*
 * Maps between contract types and the client's own models with AutoMapper, building a fresh
 * mapping configuration on each call so no mapper state is shared between calls.
 */
using AutoMapper;
using Daldetro.Bsos.Api.Client.Models;
using Daldetro.Bsos.Contracts;
using Daldetro.Bsos.Contracts.Requests;

namespace Daldetro.Bsos.Api.Client.Extensions
{
    public static class ModelExtensions
    {
        public static DownloadReplenishmentTransaction ToDaldetroModel(this ReplenishmentTransaction transaction)
        {
            var mapperCfg = new MapperConfiguration(config =>
            {
                // Device id, attribute and serial number are flattened from the nested Device onto
                // the destination; other members rely on AutoMapper's same-name convention.
                config.CreateMap<ReplenishmentTransaction, DownloadReplenishmentTransaction>()
                .ForMember(dest => dest.DeviceId, opt => opt.MapFrom(src => src.Device.Id))
                .ForMember(dest => dest.Attribute, opt => opt.MapFrom(src => src.Device.Attribute))
                .ForMember(dest => dest.SerialNumber, opt => opt.MapFrom(src => src.Device.SerialNumber));
                
            });

            return new Mapper(mapperCfg).Map<ReplenishmentTransaction, DownloadReplenishmentTransaction>(transaction);
        }

        public static ReplenishmentDownloadRequest ToBsosModel(this DownloadReplenishmentRequest request)
        {
            var mapperCfg = new MapperConfiguration(config =>
            {
                // No custom rules here: members are copied by matching name, so a property renamed
                // on one side is left unmapped.
                config.CreateMap<DownloadReplenishmentRequest, ReplenishmentDownloadRequest>();
            });

            return new Mapper(mapperCfg).Map<DownloadReplenishmentRequest, ReplenishmentDownloadRequest>(request);
        }
    }
}
