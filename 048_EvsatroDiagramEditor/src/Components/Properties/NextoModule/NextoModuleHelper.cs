using System;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CodeObject;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using ConfigHelper = Evsatro.Devices.Configurations.Helpers.ParameterHelper;

namespace Evsatro.DiagramEditor.Components.Properties.NextoModule
{
    /// <summary>
    /// 강전제어공통/NextoModule에 대한 도우미 함수 모음
    /// </summary>
    internal static class NextoModuleHelper
    {
        /// <summary>
        /// 장비 설명 매개변수 ID
        /// </summary>
        public const Int64 DescriptionParameterId = 2231369732L;

        /// <summary>
        /// 대상 장치의 설명 커넥터 여부를 알아온다.
        /// </summary>
        /// <param name="device">대상 장치</param>
        /// <param name="connector">대상 커넥터</param>
        /// <returns>대상 장치의 설명 커넥터 여부</returns>
        public static Boolean IsDescriptionConnector(IDeviceObject device, IConnector connector)
        {
            // Only devices matched by the NextoModule look qualify; any other device is rejected
            // before its connectors are read.
            if (!NextoModule.IsDevice(device))
                return false;

            var descConnector = GetDescriptionConnector(device);
            if (descConnector is null)
                return false;

            // The connector must both be the description connector and actually host the
            // description parameter, so a matching ID alone is not enough.
            return descConnector.ConnectorId == connector.ConnectorId
                && descConnector.HostParameterSet.Contains(DescriptionParameterId);
        }


        /// <summary>
        /// <see cref="NextoModule"/> 장비의 설명 커넥터를 꺼내온다.
        /// </summary>
        /// <param name="device">대상 강전제어공통/NextoModule 장치</param>
        /// <returns>대상 강전제어공통/NextoModule 장치의 설명 커넥터</returns>
        public static IConnector? GetDescriptionConnector(IDeviceObject device)
        {
            return ConfigHelper.GetMasterToolConnector(device);
        }


        /// <summary>
        /// <see cref="NextoModule"/> 장비의 설명 매개변수를 꺼내온다.
        /// </summary>
        /// <param name="connector">강전제어공통/NextoModule 장치의 설명 커넥터</param>
        /// <returns>강전제어공통/NextoModule 장치의 설명 매개변수</returns>
        public static IParameter? GetDescriptionParameter(IConnector connector)
        {
            return ConfigHelper.GetConnectorParameter(DescriptionParameterId, connector);
        }


        /// <summary>
        /// 대상 설명 매개변수에 현재 설정된 설명을 꺼내온다.
        /// </summary>
        /// <param name="descriptionParameter">대상 설명 매개변수</param>
        /// <returns>
        /// 대상 설명 매개변수에 현재 설정된 설명.
        /// 설명이 설정되지 않았을 경우 <see cref="String.Empty"/>가 반환되며,
        /// 존재하지 않았을 경우 <see langword="null"/>이 반환된다.
        /// </returns>
        public static String? GetDescription(IParameter? descriptionParameter)
        {
            if (descriptionParameter is null)
                return null;

            // A blank or whitespace-only value is reported as an empty string, never as null; null
            // is kept to mean that no parameter exists.
            var desc = descriptionParameter.Value;
            if (string.IsNullOrWhiteSpace(desc))
                return string.Empty;

            // When the parameter is downloaded its value is stored wrapped in single quotes, so
            // the quotes are stripped on read; for example, 'Pump A' reads back as Pump A.
            return
                !descriptionParameter.Download   ? desc :
                desc.Trim('\'');
        }


        /// <summary>
        /// 대상 설명 매개변수에 설명을 설정한다.
        /// </summary>
        /// <param name="descriptionParameter">대상 설명 매개변수</param>
        /// <param name="description">대상 설명 매개변수에 입력할 설명</param>
        public static void SetDescription(IParameter? descriptionParameter, String? description)
        {
            if (descriptionParameter is null)
                return;

            // Blank input clears the value without quotes, which matches GetDescription returning
            // an empty string for blank values.
            if (string.IsNullOrWhiteSpace(description))
                descriptionParameter.Value = string.Empty;

            else
                descriptionParameter.Value = descriptionParameter.Download ?
                    "'" + description + "'" : description;
        }


        /// <summary>
        /// <see cref="NextoModule"/> 장비의 설명 매개변수를 꺼내온다.
        /// </summary>
        /// <param name="device">대상 강전제어공통/NextoModule 장치</param>
        /// <returns>강전제어공통/NextoModule 장치의 설명 매개변수</returns>
        public static IParameter? GetDescriptionParameter(IDeviceObject device)
        {
            // If the device has no description connector, null is passed through here, and the
            // connector overload decides the result.
            return GetDescriptionParameter(GetDescriptionConnector(device));
        }


        [Obsolete("Use INextoSet.")]
        public static readonly DeviceLook NextoModule = new DeviceLook(NextoDeviceHelper.IsNextoModule);
    }
}
