/*
 * Builds an EDS file for the local EtherNet/IP adapter, using the communication module's EDS file
 * as the template. That template is read both as editable text (EDSEditor) and as a parsed
 * CIPEDSFile. Export first merges the modules' proxied assemblies and their parameters into the
 * parsed file and prunes its connections. It then rewrites the File, Device, Params, Assembly and
 * Connection Manager sections of the text, drops the Modular section and writes the result.
 * Failures are shown through the message service and reported as false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using _3S.ElreVia.Utilities;
using _3S.ElreVia.DeviceEditorCIP.EtherNetIP;

namespace _3S.ElreVia.DeviceEditorCIP.LocalAdapter
{
	public class EdsExport
	{
		private LocalAdapterModel _model;
		/// <summary>
		/// Set anew by each Export call. The Generate and Update steps all read and change this one
		/// instance, so it must be set before they run.
		/// </summary>
		private CIPEDSFile _eds;


		/// <summary>
		/// Creates a new Instance of the EdsExport Class which enables users to export the created IO-Mapping as an EDS-File
		/// </summary>
		/// <param name="adapterConnector">Connector to obtain the local adapter</param>
		public EdsExport(IConnector adapterConnector)
		{
			_model = new LocalAdapterModel();

			try
			{
				_model.LoadData(adapterConnector);
			}
			catch (Exception ex)
			{
				// A null model makes every later Export call return false without another message.
				_model = null;
				APEnvironment.MessageService.Error(string.Format(Strings.ErrorExportEDS, ex.Message), "ErrorExportEDS");
			}
		}

		private void UpdateFileSection(EDSEditor editor)
		{
			string strSectionName = "File";
			// Taken once so that the date and time entries all describe the same moment.
			DateTime dtNow = DateTime.Now;

			// Text values are wrapped in double quotes, while the numeric Device entries below are
			// not.
			editor.SetSectionEntry(strSectionName, "DescText", string.Format("\"{0} EtherNet/IP Adapter\"", Application.ProductName));
			editor.SetSectionEntry(strSectionName, "CreateDate", dtNow.ToString("MM-dd-yyyy"));
			editor.SetSectionEntry(strSectionName, "CreateTime", dtNow.ToString("HH:mm:ss"));
			editor.SetSectionEntry(strSectionName, "ModDate", dtNow.ToString("MM-dd-yyyy"));
			editor.SetSectionEntry(strSectionName, "ModTime", dtNow.ToString("HH:mm:ss"));
		}

		private void UpdateDeviceSection(EDSEditor editor)
		{
			string strSectionName = "Device";
            
			editor.SetSectionEntry(strSectionName, "VendCode", _model.VendorID.ToString());
			editor.SetSectionEntry(strSectionName, "VendName", string.Format("\"{0}\"", _model.VendorName));
			editor.SetSectionEntry(strSectionName, "ProdType", _model.DeviceType.ToString());
			editor.SetSectionEntry(strSectionName, "ProdCode", _model.ProductCode.ToString());
			editor.SetSectionEntry(strSectionName, "MajRev", _model.MajorRevision.ToString());
			editor.SetSectionEntry(strSectionName, "MinRev", _model.MinorRevision.ToString());
			editor.SetSectionEntry(strSectionName, "ProdName", string.Format("\"{0}\"", _model.ProductName));
		}

		private void UpdateParamSection(EDSEditor editor)
		{
			string strSectionName = "Params";
			// Rebuilt from the parsed file's parameter content. ReplaceSection only swaps an
			// existing 'Params' section and adds none when the template lacks one.
			Section section = new Section { Name = strSectionName };

			// emmit parameters
			section.AddContent(_eds.GetParameterSectionContent());
			editor.ReplaceSection(strSectionName, section);
		}

		private void UpdateAssemblySection(EDSEditor editor)
		{
			string strSectionName = "Assembly";
			Section section = new Section { Name = strSectionName };

			// emmit assemblies
			section.AddContent(_eds.GetAssemblySectionContent());
			editor.ReplaceSection(strSectionName, section);
		}

		private void UpdateConnectionManagerSection(EDSEditor editor)
		{
			string strSectionName = "Connection Manager";
			Section section = new Section { Name = strSectionName };

			section.AddContent(_eds.ConnectionManager.GetSectionContent());
			editor.ReplaceSection(strSectionName, section);
		}

		private void GenerateAssemblies()
		{
            List<CIPAssembly> listAssem = new List<CIPAssembly>();

			foreach (LocalModuleModel module in _model.GetModules())
			{
				IEnumerable<CIPAssembly> assems;
				// Only the module's proxied assemblies are collected, and any of their parameters
				// without help text are labelled with the module's device name.
				assems = module.EDSFile.Assemblies.Where(item => item.Value.Type == AssemblyType.ProxiedAssem).Select(item => item.Value);

				foreach (CIPAssembly assem in assems)
				{
					foreach (CIPParameter param in assem.AssemblyParameters)
					{
						if (string.IsNullOrEmpty(param.stHelpString))
						{
							param.stHelpString = module.DeviceName;
						}
					}
				}

				listAssem.AddRange(assems.ToList());
			}

			// Assemblies from different modules that share an instance number merge into one. For
			// two modules each with a proxied assembly of instance 100, the parameters of both, in
			// module order, end up on one assembly of the parsed file.
			foreach (var group in listAssem.GroupBy(assem => assem.AssemblyInstance))
			{
				// Assemblies with no instance number are left out of the merge.
				if (group.Key.HasValue == true)
				{
					CIPAssembly edsAssem = null;
					List<CIPParameter> fullList = new List<CIPParameter>();

					foreach (CIPAssembly member in group)
					{
						if (edsAssem == null)
						{
							// Only the first member is resolved; the other members contribute just
							// their parameters.
							edsAssem = _eds.ResolveModuleAssembly(member);
						}
						fullList.AddRange(member.AssemblyParameters);
					}

					foreach (var param in fullList)
					{
						// Each non-generic parameter gets a fresh instance number and is
						// registered under its lowercased key. Generic parameters stay in the list
						// without either.
						if (param.IsGenericParameter == false)
						{
							param.ParameterInstance = _eds.GetNextFreeParamInstanceNumber();
							_eds.Parameters.Add(param.ParamKey.ToLowerInvariant(), param);
						}
					}

					if (edsAssem != null)
					{
						edsAssem.SetAssemblyParameters(fullList);
					}
				}
			}

			// Keep only standard assemblies with a size other than 0
			_eds.Assemblies = _eds.Assemblies.Where(assem => assem.Value.Type == AssemblyType.StandAssem && assem.Value.Size != 0).ToDictionary(item => item.Key, item => item.Value);
		}

        /// <summary>
        /// Generate Connections. Remove empty connections. Remove connection format info.
        /// </summary>
		private void GenerateConnections()
		{
			// Removes connections where both the consuming and the producing assembly are missing
			// or empty.
			_eds.ConnectionManager.Connections.RemoveAll(con => (con.ConsumingAssembly == null || con.ConsumingAssembly.Size <= 0) && (con.ProducingAssembly == null || con.ProducingAssembly.Size == 0) );
			foreach (EthernetIPConnection connection in _eds.ConnectionManager.Connections)
			{
				// The O->T format names the consuming assembly only when the parsed file can
				// return it by key; otherwise the format is cleared.
				if (connection.ConsumingAssembly != null && connection.ConsumingAssembly.AssemblyKey != null && _eds.GetAssembly(connection.ConsumingAssembly.AssemblyKey) != null)
				{
                    connection.stOTFormat = connection.ConsumingAssembly?.AssemblyKey ?? string.Empty;
				}
				else
				{
					connection.stOTFormat = string.Empty;
				}

				// Once a format is named, the size comes from that assembly, so the fixed size is
				// cleared and marked invalid.
				if (string.IsNullOrEmpty(connection.stOTFormat) == false)
				{
					connection.bOTSizeValid = false;
					connection.uiOTSize = 0;
				}

				if (connection.ProducingAssembly != null && connection.ProducingAssembly.AssemblyKey != null && _eds.GetAssembly(connection.ProducingAssembly.AssemblyKey) != null)
				{
					connection.stTOFormat = connection.ProducingAssembly?.AssemblyKey ?? string.Empty;
				}
				else
				{
					connection.stTOFormat = string.Empty;
				}

				if (string.IsNullOrEmpty(connection.stTOFormat) == false)
				{
					connection.bTOSizeValid = false;
					connection.uiTOSize = 0;
				}

				// The reported sizes are the assemblies' sizes when present, otherwise the fixed
				// sizes. The exception stops the export and is shown by Export's handler.
				if (connection.CheckConnectionSizes() == false)
				{
					uint usOTSize = connection.ConsumingAssembly?.uiSize ?? connection.uiOTSize;
					uint usTOSize = connection.ProducingAssembly?.uiSize ?? connection.uiTOSize;

                    throw new Exception(string.Format(Strings.ErrorMaximalIOSizeExceeded, connection.stConnectionName, usTOSize, LocalAdapterConstants.MAXTOSIZE, usOTSize, LocalAdapterConstants.MAXOTSIZE));
				}
			}

		}

		/// <summary>
		/// Exports a provided EDS-File from the LocalAdapter.
		/// </summary>
		public bool Export(string FileName)
		{
			bool bResult = false;

			// Null when the constructor failed to load the model.
			if (_model != null)
			{
				_model.GetModules();
				// Without a template EDS file on the communication module, nothing is generated.
				if (_model.CommunicationModule?.EDSFile?.HasEDSFile == true)
				{
					try
					{
						EDSEditor editor = new EDSEditor(_model.CommunicationModule.EDSFile.FilePath);
						_eds = new CIPEDSFile(_model.CommunicationModule.EDSFile.FilePath);

						// Generation must run before the Update steps, because they read the
						// parsed file it changes.
						GenerateAssemblies();
						GenerateConnections();

						// File and Device entries are set in place, creating the section or entry
						// when it is missing.
						UpdateFileSection(editor);
						UpdateDeviceSection(editor);
						UpdateParamSection(editor);
						UpdateAssemblySection(editor);
						UpdateConnectionManagerSection(editor);

						editor.RemoveSection("Modular");

						// The result goes to FileName; the template file is only read.
						bResult = editor.Write(FileName);
					}
					catch (Exception ex)
					{
						APEnvironment.MessageService.Error(string.Format(Strings.ErrorExportEDS, ex.Message), "ErrorExportEDS");
					}
				}
				else
				{
					APEnvironment.MessageService.Error(Strings.ExportEDSDevdescMissing, "ExportEDSDevdescMissing");
				}
			}

			return bResult;
		}
	}
}
