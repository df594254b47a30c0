using System;

namespace CodeBase.Guids
{
    /// <summary>
    /// Identifiers of the commands the product runs by GUID.
    /// </summary>
    public static class CommandGuids
    {
        /// <summary>
        /// The host's open command (the product's customized open command takes its place).
        /// </summary>
        public static readonly Guid OpenCommandGuid = new Guid("{9d09e965-6254-46fd-9c21-b27fd2e97b52}");

        /// <summary>
        /// The host's copy command.
        /// </summary>
        public static readonly Guid EditCopyCommandGuid = new Guid("{E76B8E0B-9247-41e7-93D5-80FE36AF9449}");

        /// <summary>
        /// The host's paste command.
        /// </summary>
        public static readonly Guid PasteCommandGuid = new Guid("{73A7678B-2707-44f6-963B-8A4B3C05A331}");

        /// <summary>
        /// The host's close command (048's CustomizedCloseCommand names it as the one it takes the place of).
        /// </summary>
        public static readonly Guid CloseCommandGuid = new Guid("{7B7D5056-5CD3-4132-9E49-D64781BF4A7C}");

        /// <summary>
        /// The older project update, 048's older generation's CustomizedUpdateProject, run by the
        /// update pipeline with "device", the new id, version, profile and "noui".
        /// </summary>
        public static readonly Guid LegacyProjectUpdateCommandGuid = new Guid("{5e1d613e-c3d9-4a45-8c42-6f534983d90b}");

        /// <summary>
        /// The host's PLCopenXML import command (004's ImportPLCopenXMLCommand); the product's
        /// customized import takes its place.
        /// </summary>
        public static readonly Guid ImportPLCopenXMLCommandGuid = new Guid("{d1a7f3c2-84e5-4b9a-a06f-3c52e8b1d947}");

        /// <summary>
        /// The host's add-device command.
        /// </summary>
        public static readonly Guid AddDeviceCommandGuid = new Guid("{B3FFC7BE-394A-4e9c-8E85-2FE445849EF6}");

        /// <summary>
        /// The host's extract-archive command.
        /// </summary>
        public static readonly Guid ExtractArchiveCommandGuid = new Guid("{82CFEC92-88B8-4c43-803D-839D2905E589}");

        /// <summary>
        /// The host's document (print documentation) command.
        /// </summary>
        public static readonly Guid DocumentCommandGuid = new Guid("{06af8574-32ba-4ef2-a9fa-da024e0a9311}");

        /// <summary>
        /// The host's login to the active application.
        /// </summary>
        public static readonly Guid LoginActiveApplicationCommandGuid = new Guid("{5b3f0d72-9c41-4e8a-b6d2-17e8a4c39f05}");

        /// <summary>
        /// The host's logout from the active application.
        /// </summary>
        public static readonly Guid LogoutActiveApplicationCommandGuid = new Guid("{a7c2e815-4f6b-4d39-8e01-6b5d9f2c7a48}");

        /// <summary>
        /// The host's new-project command.
        /// </summary>
        public static readonly Guid NewCommandGuid = new Guid("{142063ff-039a-46ff-afd8-16c0c4afaacd}");

        /// <summary>
        /// The host's undo command.
        /// </summary>
        public static readonly Guid EditUndoCommandGuid = new Guid("{9ECCAF22-3293-4165-943E-88C2C40B4A58}");

        /// <summary>
        /// The host's redo command.
        /// </summary>
        public static readonly Guid EditRedoCommandGuid = new Guid("{871B29A1-9E9F-47f9-A5CE-D56C40976743}");

        /// <summary>
        /// The host's cut command.
        /// </summary>
        public static readonly Guid EditCutCommandGuid = new Guid("{586FB001-60CA-4dd1-A2F9-F9319EE13C95}");

        /// <summary>
        /// The host's delete command.
        /// </summary>
        public static readonly Guid DeleteCommandGuid = new Guid("{C5AAECF0-F55A-4864-871E-4584D1CCC9AF}");

        /// <summary>
        /// The host's command that runs a script file.
        /// </summary>
        public static readonly Guid ExecuteScriptCommand = new Guid("{b95b86c1-e203-4b01-9cdc-745bc26ff0a0}");

        /// <summary>
        /// The host's generate-code command.
        /// </summary>
        public static readonly Guid GenerateCodeCommandGuid = new Guid("{2aca1cfd-c5b0-420f-904e-96ee3754d8f4}");

        /// <summary>
        /// The product's library browser command (048 ProductLibraryCommand).
        /// </summary>
        public static readonly Guid ProductLibraryCommandGuid = new Guid("{5dbced76-44c3-4238-b2ea-82c85092cd63}");

        /// <summary>
        /// The product's project update command (049 UpdateProjectActiveApplication).
        /// </summary>
        public static readonly Guid ProjectUpdateCommandGuid = new Guid("{53C84388-0B4D-4D13-B782-ADAE04118CF9}");

        /// <summary>
        /// The host's command that shows the devices view.
        /// </summary>
        public static readonly Guid ViewDevicesCommandGuid = new Guid("{02183933-9f79-4949-a0b3-8a577411a091}");

        /// <summary>
        /// The host's command that shows the POUs view.
        /// </summary>
        public static readonly Guid ViewPOUsCommandGuid = new Guid("{5944f993-4631-43d5-8a84-2af6fa8dc830}");

        /// <summary>
        /// The host's command that shows the messages view.
        /// </summary>
        public static readonly Guid ViewMessagesCommandGuid = new Guid("{c04dc16b-00ee-49b8-8be9-6f8254c53fba}");

        /// <summary>
        /// The host's disable-device command (048's ProfinetSlots turns it off on a disabled slot). Its GUID was
        /// chosen: no file gives it.
        /// </summary>
        public static readonly Guid OriginalDisableDeviceCmd = new Guid("{22060c49-944f-4c56-8a3f-d219a8c7ccde}");

        /// <summary>
        /// The host's add-object-list command. Its GUID was chosen: no file gives it.
        /// </summary>
        public static readonly Guid AddObjectListCommandGuid = new Guid("{fa16c245-8053-4858-8378-1c87fa1e14f4}");

        /// <summary>
        /// The host's start of the active application (048's CustomizedStartActiveApplicationCommand names it).
        /// </summary>
        public static readonly Guid StartActiveApplicationCommandGuid = new Guid("{b534bc77-e731-47a3-8a5e-93c57ed3e2a2}");

        /// <summary>
        /// The host's start of the selected application. Its GUID was chosen: no file gives it.
        /// </summary>
        public static readonly Guid StartSelectedApplicationCommand = new Guid("{fa18be04-0856-4c4e-acf4-3304a5276bbd}");

        /// <summary>
        /// The host's stop of the active application (the older tree's customized stop command names it).
        /// </summary>
        public static readonly Guid StopActiveApplicationCommandGuid = new Guid("{fd2ae898-05a5-478c-9b31-20c0c112cab1}");

        /// <summary>
        /// The host's simulation switch of the active application (056's CodesysGuids names it).
        /// </summary>
        public static readonly Guid SwitchSimulationModeActiveApplicationCommandGuid = new Guid("{515e05ec-aece-47d7-98a6-5c582ba392fb}");

        /// <summary>
        /// The host's simulation switch of the selected application. Its GUID was chosen: no file gives it.
        /// </summary>
        public static readonly Guid SwitchSimulationModeSelectionCommandGuid = new Guid("{b6bfda6f-218d-4182-8705-22e89e374905}");

        /// <summary>
        /// The host's warm reset of the active application (the older tree's customized reset names it).
        /// </summary>
        public static readonly Guid ResetWarmActiveApplicationCommandGuid = new Guid("{d887b9d2-d1ed-4dd9-9aba-dd796ec80b4b}");

        /// <summary>
        /// The host's cold reset of the active application (the older tree's customized reset names it).
        /// </summary>
        public static readonly Guid ResetColdActiveApplicationCommandGuid = new Guid("{c25ccb8f-a743-4cbb-9ff9-697838f49e62}");

        /// <summary>
        /// The host's page setup command (the older tree's customized page setup names it).
        /// </summary>
        public static readonly Guid PageSetupCommandGuid = new Guid("{85e0c017-3844-4550-9668-09cc4baf5611}");

        /// <summary>
        /// The host's print command. Its GUID was chosen: no file gives it.
        /// </summary>
        public static readonly Guid PrintCommandGuid = new Guid("{70ecc5b1-5ed8-41d0-b980-271223681dd6}");

        /// <summary>
        /// The host's print preview command. Its GUID was chosen: no file gives it.
        /// </summary>
        public static readonly Guid PrintPreviewCommandGuid = new Guid("{ee7f1a21-099c-4d2b-8ec1-0dcf9ac73651}");

        /// <summary>
        /// The host's force of the active application's values (the older tree's customized force names it).
        /// </summary>
        public static readonly Guid ForceActiveApplicationCommand = new Guid("{DCDA7402-D805-460D-AB87-48C4A3D31C37}");

        /// <summary>
        /// The host's force of the selected application's values. Its GUID was chosen: no file gives it.
        /// </summary>
        public static readonly Guid ForceSelectedApplicationCommand = new Guid("{731ea827-0e40-4a4b-998f-d6ada86f5cb2}");

        /// <summary>
        /// The host's force of the selected values. Its GUID was chosen: no file gives it.
        /// </summary>
        public static readonly Guid ForceValuesCommand = new Guid("{816a7b7d-29c7-4fae-a9ac-6364b263f69e}");

        /// <summary>
        /// The host's unforce of the active application's values. Its GUID was chosen: no file gives it.
        /// </summary>
        public static readonly Guid UnforceActiveApplicationCommand = new Guid("{64beeb7d-3873-4142-8694-9c4ba9bd4a8c}");

        /// <summary>
        /// The host's unforce of the selected application's values. Its GUID was chosen: no file gives it.
        /// </summary>
        public static readonly Guid UnforceSelectedApplicationCommand = new Guid("{ecf20641-30e0-4e3e-802b-80da86861802}");

        /// <summary>
        /// The host's unforce of the selected values. Its GUID was chosen: no file gives it.
        /// </summary>
        public static readonly Guid UnforceValuesCommand = new Guid("{7cf87cfe-1175-492e-a980-57c46162120f}");

        /// <summary>
        /// The host's write of the active application's values (the command 048's
        /// CustomizedWriteActiveApplicationCommand customizes).
        /// </summary>
        public static readonly Guid WriteActiveApplicationCommand = new Guid("{975591c7-7bc5-46ee-9b49-2940d6c13003}");

        /// <summary>
        /// The host's write of the selected application's values. Its GUID was chosen: no file gives it.
        /// </summary>
        public static readonly Guid WriteSelectedApplicationCommand = new Guid("{bc3bc123-90b1-4d21-86a1-72f1569db591}");

        /// <summary>
        /// The host's write of the selected values. Its GUID was chosen: no file gives it.
        /// </summary>
        public static readonly Guid WriteValuesCommand = new Guid("{cdaa774d-de85-4e75-a14a-fb906293fed3}");

        /// <summary>
        /// The host's clean-all command (048's CustomizedCleanAllCommand names it). Its GUID was chosen: no file gives it.
        /// </summary>
        public static readonly Guid CleanAllCommandGuid = new Guid("{3f2b7c19-6a4e-4d0b-9c85-1e7a2d4b6f30}");

        /// <summary>
        /// The host's scan-for-devices command (048's CustomizedScanForDevicesCommand names it). Its GUID was chosen: no file gives it.
        /// </summary>
        public static readonly Guid ScanForDevicesCommandGuid = new Guid("{8d41e6a2-0b7c-4f39-a5e2-6c9f13b7d085}");

        /// <summary>
        /// The host's package manager command (048's CustomizedPackageManagerCommand names it). Its GUID was chosen: no file gives it.
        /// </summary>
        public static readonly Guid PackageManagerCommandGuid = new Guid("{c2a95f07-74d1-4b6e-8e3a-09f5d2c7b614}");

        /// <summary>
        /// The host's reset-origin-device command (048's CustomizedResetOriginDeviceCommand names it). Its GUID was chosen: no file gives it.
        /// </summary>
        public static readonly Guid ResetOriginDeviceCommandGuid = new Guid("{5e7d0c38-b9a2-4f16-8d4c-a3b6e1f90c72}");

        /// <summary>
        /// The host's login to the selected application. Its GUID was chosen: no file gives it.
        /// </summary>
        public static readonly Guid LoginSelectedApplicationCommand = new Guid("{3d9a6f14-8b2e-4c71-a5d0-6e2f1b7c9a83}");

        /// <summary>
        /// The host's build of the active application.
        /// </summary>
        public static readonly Guid BuildCommandGuid = new Guid("{6a1969c7-7dcf-4154-8d2b-0b0400a8a9d6}");

        /// <summary>
        /// The host's save of the current values to a recipe. Its GUID was chosen: no file gives it.
        /// </summary>
        public static readonly Guid SaveCurrentValuesToRecipeCommandGuid = new Guid("{b71e4c2a-5d93-4f08-9c6e-2a8d7f1e3b54}");
    }
}
