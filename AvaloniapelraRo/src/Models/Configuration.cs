/*
 * Loads the application's settings from configV2.xml in the user's Documents folder into typed
 * section objects when a Configuration is constructed, and ToXml rebuilds an XML document from
 * those objects. On first run the constructor copies a template into place. It then finds each
 * section with XPath and fills a section object, falling back to a default object when a section
 * is missing or not enabled. Theme and band plan errors have their own handlers that shut down
 * through Model. Other read or parse failures reach one outer handler that shows a dialog through
 * the main window view model and exits. ToXml writes the sections back in a fixed order with
 * explanatory comments, using the element and attribute names the constructor reads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using Avalonia.Threading;
using log4net;
using ReactiveUI;
using log4net.Repository.Hierarchy;
using log4net.Config;
using AvaloniapelraRo.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using MsBox.Avalonia;
using MsBox.Avalonia.Base;
using MsBox.Avalonia.Enums;
using Avalonia.Controls;
using DynamicData.Binding;
using System.Xml;
using AvaloniapelraRo.Utilities;
using XmlAttribute = System.Xml.XmlAttribute;
using XmlNode = System.Xml.XmlNode;
using Microsoft.Win32;

namespace AvaloniapelraRo.Models
{
	/// <summary>
	/// Holds one object per configuration section. Most sections start from an initializer default,
	/// so callers and ToXml find an object even when the file omits that section. Swr is the
	/// exception: it becomes null when no SWR element exists.
	/// </summary>
	public class Configuration
	{
		/// <summary>
		/// Filled in place by the constructor from BandPlanEntry elements. ToXml reads its Plan
		/// back out.
		/// </summary>
		internal readonly BandPlan BandPlan = new BandPlan();
		public Ant3Configuration Ant3 { get; set; } = new Ant3Configuration();
		public List<RunProgramConfiguration> Programs { get; set; } = new List<RunProgramConfiguration>();

		public PowerManagement PowerManagement { get; set; } = new PowerManagement();
		internal ClusterConfig ClusterConfig { get; set; } = new ClusterConfig();
		/// <summary>
		/// One entry per VirtualPort element, in document order. ToXml writes them back in the same
		/// order.
		/// </summary>
		internal List<VirtualPortConfiguration> Ports { get; set; } = new List<VirtualPortConfiguration>();

        internal RadioPortConfiguration RadioPort { get; set; } = new RadioPortConfiguration();

		internal VoiceMeeterConfiguration VoiceMeeter { get; set; } = new VoiceMeeterConfiguration();
		internal VideoConfiguration VideoConfig { get; set; } = new VideoConfiguration();
        internal ApoConfiguration Apo { get; set; } = new ApoConfiguration();
		internal SWRWarning Swr { get; set; } = new SWRWarning();
		internal TuningConfiguration Tuning { get; set; } = new TuningConfiguration();
		internal ThemeConfiguration Theme { get; set; } = new ThemeConfiguration();
		internal WindowConfiguration Window { get; set; } = new WindowConfiguration();

		public Configuration()
		{
			try
			{
				// The executable's folder, which is where the template configV2.xml is expected to
				// be.
				var directoryInfo = AppDomain.CurrentDomain.BaseDirectory;
				var fileInfoV2 = new FileInfo(Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "/IXRINOR/pelraRo/configV2.xml");

				// On first run, the template configV2.xml shipped beside the executable is copied
				// and read in the same run. An existing file is never replaced.
				if (!fileInfoV2.Exists)
				{
					// CreateDirectory builds any missing folders on the path and does nothing if
					// they already exist, so the copy below always has a target folder.
					Directory.CreateDirectory(fileInfoV2.DirectoryName!);
					// With overwrite set to false, an existing file is never touched. A missing
					// template makes File.Copy throw, which lands in the outer catch.
					File.Copy(directoryInfo + "/configV2.xml", fileInfoV2.FullName, false);
					// FileInfo caches Exists from its first query. Without Refresh, the check
					// below would still see false and skip loading the file that was just copied.
					fileInfoV2.Refresh();
				}

				if (fileInfoV2.Exists)
				{
					var doc = XDocument.Load(fileInfoV2.FullName);
					// A leading "//" matches elements at any depth, so VirtualPort elements are
					// found wherever they sit, including under Ports where ToXml puts them.
					var results = doc.XPathSelectElements("//VirtualPort");

					foreach (var result in results)
						Ports.Add(new VirtualPortConfiguration(result));
                    var portNode = doc.XPathSelectElement("//RadioPort");

					if (portNode!=null)
					{
						// SdrPort is only looked up once a RadioPort exists. It is get-only, so
						// only this constructor can assign it, and it stays null otherwise.
						RadioPort = new RadioPortConfiguration(portNode);
                        portNode = doc.XPathSelectElement("//SDRPort");
                        SdrPort = portNode != null ? new SdrPortConfiguration(portNode) : null;
                    }
					else
					{
						// ShowAsync is not awaited, so loading carries on with the default
						// RadioPort until the message is acknowledged; then the program ends.
						var box = MessageBoxManager.GetMessageBoxStandard("Error", "Incomplete configuration - cannot continue", ButtonEnum.Ok, MsBox.Avalonia.Enums.Icon.None, WindowStartupLocation.CenterScreen);
						box.ShowAsync().ContinueWith(_ => Environment.Exit(-1));
					}

					// Enabled is set only when the enable attribute is exactly "true". The
					// comparison is case-sensitive, so "True" counts as disabled.
					var voiceMeeterNode = doc.XPathSelectElement("//VoiceMeeter");
					VoiceMeeter = new VoiceMeeterConfiguration();

					if (voiceMeeterNode != null && voiceMeeterNode.HasAttributes
					    && voiceMeeterNode.Attribute("enable")?.Value == "true")
					{
						VoiceMeeter.Enabled = true;
						// An XPath beginning with "//" still searches from the document root even
						// when evaluated on an element. This therefore takes the first MainStrip
						// anywhere in the file, not only one below VoiceMeeter. The other "//"
						// lookups made from section elements below behave the same way.
						string? mainStrip = voiceMeeterNode.XPathSelectElement("//MainStrip")?.Value;
                        string? subStrip = voiceMeeterNode.XPathSelectElement("//SubStrip")?.Value;

						// int.Parse throws on text such as "two" or an empty element. That
						// exception reaches the outer catch and ends the program.
						if (mainStrip != null) VoiceMeeter.MainStrip = int.Parse(mainStrip);
						if (subStrip != null) VoiceMeeter.SubStrip = int.Parse(subStrip);
					}
					else
					{
						VoiceMeeter.Enabled = false;
					}

					var reactiveThrottleNode = doc.XPathSelectElement("//ReactiveThrottle");
					// Three outcomes for the throttle: no element gives 100; an element holding
					// "250" gives 250; an element holding non-numeric or empty text leaves
					// TryParse's 0.
					int value = 0;

					if (reactiveThrottleNode != null)
					{
						string? reactiveThrottle = reactiveThrottleNode.Value;
						int.TryParse(reactiveThrottle, out value);
					}
					else
					{
						value = 100;
					}

					ReactiveThrottle = new ReactiveThrottleConfiguration(value);
					XElement? temperatureNode = doc.XPathSelectElement("//TemperatureDisplay");

					// Only an enabled section is handed to TemperatureDisplayConfiguration's
					// element constructor. Otherwise the parameterless default is used.
					if ((temperatureNode != null) && temperatureNode.HasAttributes && temperatureNode.Attribute("enable")?.Value == "true")
						TemperatureDisplay = new TemperatureDisplayConfiguration(temperatureNode);
					else
						TemperatureDisplay = new TemperatureDisplayConfiguration();

					// Each Program element under RunPrograms is appended as one entry, in document
					// order.
					foreach (var programNode in doc.XPathSelectElements("//RunPrograms/Program"))
						Programs.Add(new RunProgramConfiguration(programNode));

					var powerManagementNode = doc.XPathSelectElement("//PowerManagement");
					// The section must carry at least one attribute to be read, because its
					// settings are the OnAtStart and OffAtEnd attributes that ToXml writes.
					PowerManagement = (powerManagementNode != null && powerManagementNode.HasAttributes) ? new PowerManagement(powerManagementNode) : new PowerManagement();
					var speechNode = doc.XPathSelectElement("//Speech");
					Speech = new SpeechConfiguration();

					if ((speechNode != null) && speechNode.HasAttributes && speechNode.Attribute("enable")?.Value == "true")
						Speech.Enabled = true;
					else
						Speech.Enabled = false;

					// The BandUnit text is passed through unchecked. Without the element the unit
					// is "MHz".
					var bandUnits = doc.XPathSelectElement("//BandUnit");

					if (bandUnits != null)
						Bandunit = new BandUnits(bandUnits.Value);
					else
						Bandunit = new BandUnits("MHz");

					var videoConfigNode = doc.XPathSelectElement("//ScreenStream");

					if (videoConfigNode != null && videoConfigNode.HasAttributes
					                            && videoConfigNode.Attribute("enable")?.Value == "true")
					{
						VideoConfig = new VideoConfiguration();
                        string? device = videoConfigNode.XPathSelectElement("//CaptureDevice")?.Value;
						VideoConfig.Enabled = true;
						if (device != null) VideoConfig.DeviceName = device;
					}
					else
					{
						VideoConfig = new VideoConfiguration();
					}

					var clusterNode = doc.XPathSelectElement("//DXCluster");
					ClusterConfig = new ClusterConfig();

					// The cluster section is read only when enable="true". Otherwise the default
					// ClusterConfig created just above stays in place with Enabled false.
					if (clusterNode != null && clusterNode.HasAttributes
					                        && clusterNode.Attribute("enable")?.Value == "true")
					{
                        var server = clusterNode.XPathSelectElement("//ClusterServer")?.Value;
						var port = clusterNode.XPathSelectElement("//ClusterServerPort")?.Value;
						ClusterConfig.Enabled = true;
						ClusterConfig.ServerName = server;
						// Passing ServerPort as an out argument requires it to be a field.
						// TryParse writes 0 when the port text is missing or not a number, so a
						// missing ClusterServerPort yields port 0.
						int.TryParse(port, out ClusterConfig.ServerPort);
						var userName = clusterNode.XPathSelectElement("//UserName")?.Value;
						ClusterConfig.UserName = userName;
						var ft8 = clusterNode.XPathSelectElement("//FT8")?.Value;
						var beacon = clusterNode.XPathSelectElement("//Beacon")?.Value;
						var skimmer = clusterNode.XPathSelectElement("//Skimmer")?.Value;
						// bool.Parse accepts "true" or "false" in any letter case and ignores
						// surrounding whitespace. Text such as "yes" throws into the outer catch,
						// while a missing element simply gives false.
						var setFt8 = (ft8 != null && bool.Parse(ft8));
						ClusterConfig.SetFt8 = setFt8;
						var setBeacon = (beacon != null && bool.Parse(beacon));
						ClusterConfig.SetBeacon = setBeacon;
						var setSkimmer = (skimmer != null && bool.Parse(skimmer));
						ClusterConfig.SetSkimmer = setSkimmer;
						// Each Line element found from the document root becomes one script line,
						// appended in document order to ClusterConfig.Script.
						var clusterScript = doc.XPathSelectElement("//Script");
						var clusterScriptEntries = clusterScript != null ? clusterScript.XPathSelectElements("//Line") : null;

						if (clusterScriptEntries != null)
						{
							foreach (var entry in clusterScriptEntries)
								ClusterConfig.Script.Add(entry.Value);
						}
					}

					var apoNode = doc.XPathSelectElement("//APO");

					if (apoNode != null)
					{
						Apo = new ApoConfiguration();
						string? timeOut = apoNode.XPathSelectElement("//APOTime")?.Value;
						// The text must be an integer or the load fails. APOEnabled is true only
						// for the exact text "true".
						if (timeOut != null) Apo.Timeout = int.Parse(timeOut);
						string? enabled = apoNode.XPathSelectElement("//APOEnabled")?.Value;
						Apo.Enabled = enabled == "true";
					}
					else
					{
						Apo = new ApoConfiguration();
					}

					var windowNode = doc.XPathSelectElement("//Window");

					// The property pattern matches only a non-null element that has at least one
					// attribute.
					if (windowNode is { HasAttributes: true })
					{
						var width = windowNode.Attribute("width")?.Value;
						var height = windowNode.Attribute("height")?.Value;

						// A bad width or height is handled here rather than ending the program.
						// The whole Window object is replaced, so if height parsed but width
						// fails, the parsed height is discarded too.
						try
						{
							if (height != null) Window.Height = int.Parse(height);
							if (width != null) Window.Width = int.Parse(width);
						}
						catch
						{
							Window = new WindowConfiguration();
						}
					}

					var ant3Node = doc.XPathSelectElement("//Ant3");

					if (ant3Node is { HasAttributes: true })
					{
						Ant3 = new Ant3Configuration();
						// A missing attribute compares unequal to "true", so it reads as false.
						var transmit = ant3Node.Attribute("permittransmit")?.Value == "true";
						var warn = ant3Node.Attribute("warntransmit")?.Value == "true";

						try
						{
							Ant3.WarnTx = warn;
							Ant3.EnableTx = transmit;
						}
						catch
						{
							Ant3 = new Ant3Configuration();
						}
					}

					var screenDisplayExecutablePathNode = doc.XPathSelectElement("//ScreenExecutablePath");

					// ScreenExecutableConfig stays null unless this element carries attributes.
					// ToXml writes the element only when the object exists.
					if (screenDisplayExecutablePathNode is { HasAttributes: true })
					{
						ScreenExecutableConfig = new ScreenDisplayConfiguration();
						var path = screenDisplayExecutablePathNode?.Attribute("path")?.Value;

						try
						{
							ScreenExecutableConfig.Path = path;
						}
						catch
						{
							ScreenExecutableConfig = new ScreenDisplayConfiguration();
						}
					}
					
					var swrNode = doc.XPathSelectElement("//SWR");

					if (swrNode != null)
					{
						Swr = new SWRWarning();
						string? timeout = swrNode.XPathSelectElement("//SWRTimeout")?.Value;
						if (timeout != null) Swr.Timeout = int.Parse(timeout);
						var enabled = swrNode.XPathSelectElement("//SWREnabled")?.Value;
						Swr.Enabled = enabled == "true";
					}
					else
					{
						// Leaving Swr null makes ToXml omit the SWR section, so a file without one
						// is saved without one.
						Swr = null;
					}

					var tuningNode = doc.XPathSelectElement("//Tuning");

					if (tuningNode != null)
					{
						Tuning = new TuningConfiguration();
						string? spinThreshold = tuningNode.XPathSelectElement("//SpinThreshold")?.Value;
						if (spinThreshold != null) Tuning.SpinThreshold = int.Parse(spinThreshold);
					}
					else
					{
						Tuning = new TuningConfiguration();
					}

					// Theme errors get their own handler, which shuts down through Model with code
					// 0 instead of reaching the outer catch.
					try
					{
						var themeNode = doc.XPathSelectElement("//Theme");

						if (themeNode != null)
						{
							Theme = new ThemeConfiguration();
							string? baseTheme = themeNode.XPathSelectElement("//BaseTheme")?.Value;
							if (baseTheme != null) Theme.ThemeName = baseTheme;
						}
						else
						{
							Theme = new ThemeConfiguration();
						}
					}
					catch (Exception)
					{
						// The async lambda is stored as an Action, so safeWork() returns at its
						// first await and the shutdown call runs without waiting for the dialog.
						// Exceptions thrown inside the lambda are not caught by this block.
						Action safeWork = async () =>
						{
							// Debug.Assert is active only in debug builds. In a release build, a
							// null App.Services fails inside the lambda instead.
							Debug.Assert(App.Services != null, "App.Services != null");
							var vm = App.Services.GetRequiredService<MainWindowViewModel>();
							await vm.ShowCustomDialog("Theme configuration error");
						};

						safeWork();
						Model.Shutdown(0);
					}

					try
					{
						var bandPlanEntries = doc.XPathSelectElements("//BandPlanEntry");


						foreach (var xElement in bandPlanEntries)
						{
							// Entries without attributes are skipped. Missing VCTMainMid and
							// VCTSubMid fall back to "100", while missing Low, High, Type or Desc
							// are passed on as null.
							if (xElement != null && xElement.HasAttributes)
							{
                                string? high = xElement.Attribute("High")?.Value;
                                string? low = xElement.Attribute("Low")?.Value;
								string? type = xElement.Attribute("Type")?.Value;
								string? desc = xElement.Attribute("Desc")?.Value;
								var vctMainMid = xElement.Attribute("VCTMainMid")?.Value ?? "100";
								var vctSubMid = xElement.Attribute("VCTSubMid")?.Value ?? "100";
								BandPlan.AddEntry(new BandPlanEntry(low, high, vctMainMid, vctSubMid, type, desc));
							}
						}
					}
					catch (System.Exception e)
					{
						// The dialog text carries the exception message, and the shutdown code is
						// -1.
						Action safeWork = async () =>
						{
							Debug.Assert(App.Services != null, "App.Services != null");
							var vm = App.Services.GetRequiredService<MainWindowViewModel>();
							await vm.ShowCustomDialog("BandPlan configuration error " + e.Message);
						};

						safeWork();
						Model.Shutdown(-1);
					}
				}
			}
			catch (Exception e)
			{
				// Catches everything the inner handlers do not: file and copy errors, malformed
				// XML, and number or boolean parse failures from any section.
				Action safeWork = async () =>
				{
					Debug.Assert(App.Services != null, "App.Services != null");
					var vm = App.Services.GetRequiredService<MainWindowViewModel>();
					await vm.ShowCustomDialog("Config error " + e.Message);
				};

				safeWork();
				// Environment.Exit ends the process with exit code -1.
				Environment.Exit(-1);
				Model.Shutdown(-1);
			}
		}

		/// <summary>
		/// These properties have no initializer. They are assigned only inside the loading block
		/// after the file has been found.
		/// </summary>
		public ReactiveThrottleConfiguration ReactiveThrottle { get; set; }
		public ScreenDisplayConfiguration? ScreenExecutableConfig { get; set; }
		public BandUnits Bandunit { get; set; }
		public TemperatureDisplayConfiguration TemperatureDisplay { get; set; }
		public SpeechConfiguration Speech { get; set; }
		/// <summary>
		/// Get-only, so only the constructor can set it. It is null when the file has no RadioPort
		/// or no SDRPort element.
		/// </summary>
		public SdrPortConfiguration? SdrPort { get; }

        /// <summary>
        /// Builds a new in-memory document rooted at "config" from the current state, without
        /// writing anything to disk.
        /// </summary>
        public XDocument ToXml()
        {
	        XDocument doc = new XDocument();
	        XElement rootNode = new XElement("config");
	        XElement themeNode = new XElement("Theme", new XElement("BaseTheme", Theme.ThemeName));

            rootNode.Add(themeNode);

	        // XAttribute and XElement convert numbers and booleans with XmlConvert, so booleans
	        // are written as lowercase "true" or "false". That matches the exact "true"
	        // comparisons in the constructor.
	        XElement windowNode = new XElement("Window",
		        new XAttribute("width", Window.Width),
		        new XAttribute("height", Window.Height));

            rootNode.Add(windowNode);

	        XElement ant3Node = new XElement("Ant3",
		        new XAttribute("warntransmit", Ant3.WarnTx),
		        new XAttribute("permittransmit", Ant3.EnableTx));

            rootNode.Add(ant3Node);


            XElement portNode = new XElement("Ports");

	        portNode.Add(
                new XComment("RadioPort - this is the port ID and speed for the serial port supporting the radio CAT control. \r\n\t\tNote that this must be the serial port implemented via the USB connection to the radio. The DB9 \r\n\t\tRS232 port on the back of the radio does not implement the Auto Information command which is key \r\n\t\t\tto the operation of this software."));

	        // RadioPort is written inside Ports. The constructor finds it there because its lookup
	        // uses "//".
	        portNode!.Add(new XElement("RadioPort",
		        new XElement("PortName", RadioPort?.PortName),
		        new XElement("PortSpeed", RadioPort?.PortSpeed)));

	        portNode.Add(
		        new XComment(
			        "SDRPort - this is the port ID and speed for the port controlling an external SDR to provide high\r\n\t\t\tresolution panadaptor support. At the moment, only SDRConsole is supported. If you don't use that,\r\n\t\t\tthen delete or comment out this entry."));
	        // When SdrPort is null, enable is written as false and the child elements are written
	        // empty.
	        portNode!.Add(new XElement("SDRPort", new XAttribute("enable", SdrPort?.Enabled ?? false),
		        new XElement("PortName", SdrPort?.PortName),
		        new XElement("PortSpeed", SdrPort?.PortSpeed), new XElement("App", SdrPort?.App)));

            portNode.Add(
                new XComment(
                    "Virtual Ports - This is a list of virtual ports that will drive external programs such as logging\r\n\t\t\tand digital mode applications. Each of these should be one end of a virtual port pair created with\r\n\t\t\ta virtual port driver such as Com0Com. The AutoInformation flag determines whether or not AutoInformation\r\n\t\t\tmessages received from the radio are relayed to the external application."));

            foreach (var port in Ports)
				portNode.Add(new XElement("VirtualPort",
					new XElement("PortName", port.PortName),
					new XElement("PortSpeed", port.PortSpeed),
					new XElement("Enabled", port.Enabled),
					new XElement("AutoInformation", port.AutoInformationRequired),
					new XElement("Description", port.Description)));

	        rootNode.Add(portNode);
	        // A throttle loaded as 0 from unparseable text is written back as 0.
	        rootNode.Add(new XElement("ReactiveThrottle", ReactiveThrottle.Throttle));

	        // Both branches write the same comment and the loaded ratio. Only the enable attribute
	        // differs.
	        if (TemperatureDisplay.TemperatureDisplayEnabled)
	        {
		        rootNode.Add(new XComment("TemperatureDisplay - ...\r\n\t\tWindow."));

		        XElement enableTemperature = new XElement("TemperatureDisplay"
			        , new XAttribute("enable", true));

		        enableTemperature.Add(new XElement("ratio", TemperatureDisplay.Ratio));
		        rootNode.Add(enableTemperature);
	        }
	        else
	        {
		        rootNode.Add(new XComment("TemperatureDisplay - ...\r\n\t\tWindow."));

		        XElement enableTemperature = new XElement("TemperatureDisplay"
			        , new XAttribute("enable", false));

		        enableTemperature.Add(new XElement("ratio", TemperatureDisplay.Ratio));
		        rootNode.Add(enableTemperature);
	        }

	        // A disabled VoiceMeeter section is written without MainStrip and SubStrip, so strip
	        // numbers loaded alongside a disabled flag are not kept.
	        if (VoiceMeeter.Enabled)
	        {
		        rootNode.Add(
			        new XComment(
				        "VoiceMeeter - if you use the VoiceMeeter software audio mixer application to route and manage audio,\r\n\t\tyou can specify two strips for the audio from the Main and Sub receivers and pelraRo will allow you\r\n\t\tto control the mixing levels from within its screen rather than having to switch to the VoiceMeeter\r\n\t\tWindow."));

		        XElement voiceMeeter = new XElement("VoiceMeeter",
			        new XAttribute("enable", true));

		        voiceMeeter.Add(new XElement("MainStrip", VoiceMeeter.MainStrip));
		        voiceMeeter.Add(new XElement("SubStrip", VoiceMeeter.SubStrip));
		        rootNode.Add(voiceMeeter);
	        }
	        else
	        {
				        rootNode.Add(
			        new XComment(
				        "VoiceMeeter - if you use the VoiceMeeter software audio mixer application to route and manage audio,\r\n\t\tyou can specify two strips for the audio from the Main and Sub receivers and pelraRo will allow you\r\n\t\tto control the mixing levels from within its screen rather than having to switch to the VoiceMeeter\r\n\t\tWindow."));

		        XElement voiceMeeter = new XElement("VoiceMeeter",
			        new XAttribute("enable", false));
		        rootNode.Add(voiceMeeter);
	        }

	        rootNode.Add(new XComment("Speech - set to true to enable the experimental speech interface"));
	        XElement bandUnit = new XElement("BandUnit", Bandunit.Unit);
	        rootNode.Add(bandUnit);
	        rootNode.Add(new XComment("Speech - set to true to enable the experimental speech interface"));
	        XElement speech = new XElement("Speech", new XAttribute("enable", Speech.Enabled));
	        rootNode.Add(speech);

	        rootNode.Add(
		        new XComment(
			        "ScreenStream - if you have a suitable video digitiser connected to the PC and radio, then pelraRo\r\n\t\tcan display the radio's screen within a window on your monitor rather than having to dedicate a monitor\r\n\t\tto the radio."));

	        XElement videoNode = new XElement("ScreenStream",
		        new XAttribute("enable", VideoConfig.Enabled));

	        videoNode.Add(new XElement("CaptureDevice", VideoConfig.DeviceName));
	        rootNode.Add(videoNode);

	        // Written only when the constructor created the object, that is, when the loaded
	        // element had attributes.
	        if (ScreenExecutableConfig != null)
		        rootNode.Add(new XElement("ScreenExecutablePath", new XAttribute("path", ScreenExecutableConfig.Path)));

	        rootNode.Add(
		        new XComment(
			        "PowerManagement  - determine if the radio should be powered up on program start and down at program end."));

	        XElement powerManagement = new XElement("PowerManagement",
		        new XAttribute("OnAtStart", PowerManagement.OnAtStart),
		        new XAttribute("OffAtEnd", PowerManagement.OffAtEnd));

	        rootNode.Add(powerManagement);
	        rootNode.Add(new XComment("APO - Auto Power Off. Enable or disable and set timeout."));

	        XElement apo = new XElement("APO",
		       
		        new XElement("APOEnabled", Apo.Enabled),
		        new XElement("APOTime", Apo.Timeout));

	        rootNode.Add(apo);

	        // Inside this branch Swr is non-null, so the pattern test is equivalent to
	        // Swr.Enabled.
	        if (Swr != null)
	        {
		        rootNode.Add(new XComment("SWR - Enable SWR checking and set timeout."));

		        XElement swrNode = new XElement("SWR",

			        new XElement("SWREnabled", Swr is { Enabled: true }),

			        new XElement("SWRTimeout", Swr.Timeout));

		        rootNode.Add(swrNode);
	        }

	        rootNode.Add(new XComment(
		        "Tuning - the SpinThreshold slows the tuning rate when spinning the mouse wheel. The optimum value is almost certainly zero."));

	        XElement tuning = new XElement("Tuning",
		        new XElement("SpinThreshold", Tuning.SpinThreshold));

	        rootNode.Add(tuning);

	        // DXCluster is always written with every child element, even when disabled. A null
	        // server or user name produces an empty element, which reads back as an empty string
	        // rather than null.
	        XElement clusterNode = new XElement("DXCluster",
		        new XAttribute("enable", ClusterConfig.Enabled));

	        clusterNode.Add(
		        new XElement("ClusterServer", ClusterConfig.ServerName),
		        new XElement("ClusterServerPort", ClusterConfig.ServerPort),
		        new XElement("UserName", ClusterConfig.UserName),
		        new XElement("FT8", ClusterConfig.SetFt8),
		        new XElement("Beacon", ClusterConfig.SetBeacon),
		        new XElement("Skimmer", ClusterConfig.SetSkimmer));

	        // Script lines are written in list order, one Line element each.
	        var scriptNode = new XElement("Script");

	        foreach (var line in ClusterConfig.Script)
		        scriptNode.Add(new XElement("Line", line));

	        clusterNode.Add(scriptNode);
	        rootNode.Add(clusterNode);

	        XElement bandPlan = new XElement("BandPlan");

	        // Each plan entry is written with the same attribute names the constructor reads: Low,
	        // High, VCTMainMid, VCTSubMid, Type and Desc.
	        foreach (var entry in BandPlan.Plan)
		        bandPlan.Add(new XElement("BandPlanEntry",
			        new XAttribute("Low", entry.FLow),
			        new XAttribute("High", entry.FHigh),
			        new XAttribute("VCTMainMid", entry.VCTMainMid),
			        new XAttribute("VCTSubMid", entry.VCTSubMid),
			        new XAttribute("Type", entry.EntryType),
			        new XAttribute("Desc", entry.Name)));

	        rootNode.Add(bandPlan);
	        // The strips come from Model's StripsToMute rather than from this object. When that
	        // list is null, an empty StripsToMute element is written.
	        XElement stripsToMute = new XElement("StripsToMute");
	        if (Model.StripsToMute != null)
		        foreach (var strip in Model.StripsToMute)
			        stripsToMute.Add(new XElement("StripToMute", new XAttribute("Strip", strip)));
	        rootNode.Add(stripsToMute);

	        XElement runPrograms = new XElement("RunPrograms");

	        // Only the Path of each program is written.
	        foreach (var entry in Programs)
	        {
		        XElement programNode = new XElement("Program",
			        new XElement("Path", entry.Path));

		        runPrograms.Add(programNode);
	        }
	        rootNode.Add(runPrograms);
	        // The root is attached last, once all of its sections have been added.
	        doc.Add(rootNode);
	        return doc;
        }
    }
}
