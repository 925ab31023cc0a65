/*
 * Integer identifiers that tag editions, subscription periods, modes, screen controls, kernel and
 * stack views, connection types, tools and branding. Values are grouped by range, and the leading
 * digits mark the group: 1000000 for periods, 2000000 for editions, 3000000 for modes, 5000000
 * upward for graphical controls, 8000000 upward for kernel and stack views, 9000000 for
 * connections, 10000000 to 12000000 for tools, shapes and UI elements, and 20000000 for branding.
 * Most groups count upward by one from a round base, and no two constants here share a value.
 */
namespace Caltalix.Ucprobe.Infrastructure.License
{
    /// <summary>
    /// Each member is a const, so its value is copied into every assembly that reads it at compile
    /// time; changing a number here means rebuilding those assemblies, or they keep the old value.
    /// </summary>
    public static  class LicenseConstants
    {
        /// <summary>
        /// Subscription lengths; the 1000000 band holds only month and year.
        /// </summary>
        public const int Month_ID_VALUE=1000000;
        public const int Year_ID_VALUE = 1000001;

        /// <summary>
        /// Edition tiers in the 2000000 band, counted upward from the evaluation/educational entry
        /// through Basic, Pro and Ultra.
        /// </summary>
        public const int Evaluation_Educational_ID_VALUE=2000000;
        public const int Basic_ID_VALUE = 2000001; 
        public const int Pro_ID_VALUE = 2000002;
        public const int Ultra_ID_VALUE = 2000003; 
        
        /// <summary>
        /// Edit and Run each get their own value in the 3000000 band.
        /// </summary>
        public const int Edit_ID_VALUE = 3000000;
        public const int Run_ID_VALUE = 3000001; 


        //Graphical Controls
        public const int Round_Oval_ID_VALUE = 5000000;
        /// <summary>
        /// Graphical controls use the 5000000 band; the first three entries sit right at its base,
        /// and later families start at round thousands or hundreds.
        /// </summary>
        public const int Square_ID_VALUE = 5000001; 
        public const int MultiColor_ID_VALUE = 5000002;
        
        /// <summary>
        /// The Linear family starts at 5001000, and Bargraph is the fourth entry in that block; the
        /// horizontal variants follow at 5002000.
        /// </summary>
        public const int Linear1_ID_VALUE = 5001000;
        public const int Linear2_ID_VALUE = 5001001;
        public const int Linear3_ID_VALUE = 5001002;
        public const int Bargraph_ID_VALUE = 5001003;
        public const int HLinear1_ID_VALUE = 5002000;
        public const int HLinear2_ID_VALUE = 5002001;
        public const int HLinear3_ID_VALUE = 5002002;
        /// <summary>
        /// VU and the two Square entries share the 5003000 block, with VU at its base; Square1 and
        /// Square2 are separate from Square_ID_VALUE at 5000001.
        /// </summary>
        public const int VU_ID_VALUE = 5003000;

        public const int Square1_ID_VALUE = 5003001;
        public const int Square2_ID_VALUE = 5003002;
        /// <summary>
        /// From here the 5004000 block is split by hundreds: Quadrant at 5004000, Semicircle at
        /// 5004100, Radial and pie charts at 5004200, HalfDonut at 5004300, Cylinder and
        /// Thermometer at 5004400, chart styles at 5004500 and Numeric at 5004600, which leaves
        /// 5004700 as the next unused hundred.
        /// </summary>
        public const int Quadrant1_ID_VALUE = 5004000;
        public const int Quadrant2_ID_VALUE = 5004001;
        public const int Quadrant3_ID_VALUE = 5004002;

        public const int Semicircle1_ID_VALUE = 5004100;
        public const int Semicircle2_ID_VALUE = 5004101;
        public const int Semicircle3_ID_VALUE = 5004102;

        public const int Radial1_ID_VALUE = 5004200;
        public const int Radial2_ID_VALUE = 5004201;
        public const int Radial3_ID_VALUE = 5004202;
        public const int Piechart_Flat_ID_VALUE = 5004203;
        public const int Piechart_3D_ID_VALUE = 5004204;

        public const int HalfDonut1_ID_VALUE = 5004300;
        public const int HalfDonut2_ID_VALUE = 5004301;
        public const int HalfDonut3_ID_VALUE = 5004302;

        public const int Cylinder1_ID_VALUE = 5004400;
        public const int Thermometer1_ID_VALUE = 5004401;
        
        /// <summary>
        /// Chart-style entries in the 5004500 sub-block, ending with XYChart at 5004504.
        /// </summary>
        public const int Marker_ID_VALUE = 5004500;
        public const int Line_ID_VALUE = 5004501;
        public const int Area_ID_VALUE = 5004502;
        public const int TimeOrSampleNumber_ID_VALUE = 5004503;
        public const int XYChart_ID_VALUE = 5004504;

        public const int Numeric1_ID_VALUE = 5004600;
        public const int Numeric2_ID_VALUE = 5004601;
        public const int Numeric3_ID_VALUE = 5004602;

        /// <summary>
        /// DataLoggingAndPlayback alone fills the 6000000 band.
        /// </summary>
        public const int DataLoggingAndPlayback_ID_VALUE = 6000000;
        /// <summary>
        /// The screen link, import and export entries use the 30000000 band, the highest in this
        /// class, even though they appear before the 7000000 entries.
        /// </summary>
        public const int ButtonToLinkOtherScreens_ID_VALUE = 30000000;
        public const int ImportScreen_ID_VALUE = 30000001;
        public const int ExportScreen_ID_VALUE = 30000002;
        /// <summary>
        /// Indicator-style symbols in the 7000000 band, counted from 7000000 to 7000004.
        /// </summary>
        public const int Rabbit_Turtle_ID_VALUE = 7000000;
        public const int Volume_Mute_Full_ID_VALUE = 7000001;
        public const int TrafficLights_ID_VALUE = 7000002;
        public const int Arrows_ID_VALUE = 7000003;
        public const int SignalStrength_ID_VALUE = 7000004;

        //-----------------------uC/OS-III--------------------------------------
        public const int uC_OSIII_Tasks_ID_VALUE = 8000000;
        public const int uC_OSIII_Miscellaneous_ID_VALUE = 80000001;
        /// <summary>
        /// The uC/OS-III entries from this line on run from 8000002 to 8000014, after Tasks at
        /// 8000000.
        /// </summary>
        public const int uC_OSIII_Semaphores_ID_VALUE = 8000002;
        public const int uC_OSIII_Constants_ID_VALUE = 8000003;
        public const int uC_OSIII_Mutexes_ID_VALUE = 8000004;
        public const int uC_OSIII_EventFlags_ID_VALUE = 8000005;
        public const int uC_OSIII_MessageQueues_ID_VALUE = 8000006;
        public const int uC_OSIII_MemoryPool_ID_VALUE = 8000007;
        public const int uC_OSIII_Timers_ID_VALUE = 8000008;
        public const int uC_OSIII_DisplayRAMUsage_ID_VALUE = 8000009;
        public const int uC_OSIII_CPUUsageColors_ID_VALUE = 8000010;
        public const int uC_OSIII_StackUsageColors_ID_VALUE = 8000011;
        public const int uC_OSIII_PerTaskCPUUsage_ID_VALUE = 8000012;
        public const int uC_OSIII_GlobalPeakCPUUsage_ID_VALUE = 8000013;
        public const int uC_OSIII_TickLists_ID_VALUE = 8000014;

        //-----------------------uC/OS-II--------------------------------------
        public const int uC_OSII_Tasks_ID_VALUE = 8006000;
        /// <summary>
        /// uC/OS-II uses its own 8006000 block, running from 8006000 to 8006008.
        /// </summary>
        public const int uC_OSII_Semaphores_ID_VALUE = 8006001;
        public const int uC_OSII_Mailboxes_ID_VALUE = 8006002;
        public const int uC_OSII_Mutexes_ID_VALUE = 8006003;
        public const int uC_OSII_MessageQueues_ID_VALUE = 8006004;
        public const int uC_OSII_MemoryPartitions_ID_VALUE = 8006005;
        public const int uC_OSII_Timers_ID_VALUE = 8006006;
        public const int uC_OSII_EventFlags_ID_VALUE= 8006007;
        public const int uC_OSII_Constants_ID_VALUE= 8006008;


        //-----------------------uC/TCPIP--------------------------------------
        public const int uC_TCPIP = 8001000;
      
        //-----------------------uC/FS-----------------------------------------
        public const int uC_FS = 8002000;

        //-----------------------uC/Modbus-------------------------------------
        public const int uC_Modbus = 8003000;
 
        //-----------------------uC/USB-Device---------------------------------
        public const int uC_USB_Device = 8004000;
  
        //-----------------------uC/USB_Host-----------------------------------
        public const int uC_USB_Host = 8005000;

        //-----------------------uC/TCPIP--------------------------------------
        public const int uC_TCP_ARP_ID_VALUE = 8007000;
        /// <summary>
        /// The detailed TCP/IP views use 8007000 to 8007010, apart from the single uC_TCPIP value
        /// at 8001000; FS, Modbus, USB device and USB host each hold one value, from 8002000 to
        /// 8005000.
        /// </summary>
        public const int uC_TCP_AllSockets_ID_VALUE = 8007001;
        public const int uC_TCP_Buffers_Timers_ID_VALUE = 8007002;
        public const int uC_TCP_Connections_ID_VALUE = 8007003;
        public const int uC_TCP_IP_ID_VALUE = 8007004;
        public const int uC_TCP_InterfaceStatistics_ID_VALUE = 8007005;
        public const int uC_TCP_Interfaces_ID_VALUE = 8007006;
        public const int uC_TCP_Overview_ID_VALUE = 8007007;
        public const int uC_TCP_Sockets_ID_VALUE = 8007008;
        public const int uC_TCP_TCP_ID_VALUE = 8007009;
        public const int uC_TCP_UDP_ID_VALUE = 8007010;

        //-----------------------ConnectionWayLinks-----------------------------------------
        public const int JLink_ID_VALUE=9000000;
        /// <summary>
        /// Connection methods in the 9000000 band: J-Link at the base, then TCP/IP with its two
        /// variants, RS232 and USB.
        /// </summary>
        public const int TCPIP_ID_VALUE = 9000001;
        public const int TCPIP_CSpy_ID_VALUE = 9000002;
        public const int TCPIP_DS5_ID_VALUE = 9000003;
        public const int RS232_ID_VALUE = 9000004;
        public const int USB_ID_VALUE = 9000005;

        //-----------------------Miscellaneous-----------------------------------------
        public const int TextTool_ID_VALUE=10000000;
        /// <summary>
        /// Miscellaneous tools run from 10000000 to 10000009.
        /// </summary>
        public const int BitmapAnimation_ID_VALUE=10000001;
        public const int TerminalWindow_ID_VALUE=10000002;
        public const int TargetCfg_ID_VALUE=10000003;
        public const int Spreadsheets_ID_VALUE=10000004;
        public const int Spreadsheets_Write_ID_VALUE=10000005;
        public const int uCTraceTrigger_ID_VALUE=10000006;
        public const int ExecuteCommands_ID_VALUE=10000007;
        public const int MemoryDump_ID_VALUE=10000008;
        public const int ObjectScripting_ID_VALUE = 10000009;

        //Other
        public const int GraphicDisplaySimulation_64_64_ID_VALUE=10000100;
        /// <summary>
        /// The entries under Other continue the same band from 10000100, which leaves a gap after
        /// 10000009; JlinkHss and JlinkHssControl are separate values, 10000108 and 10000113.
        /// </summary>
        public const int GraphicDisplaySimulation_128_64_ID_VALUE=10000101;
        public const int GraphicDisplaySimulation_64_128_ID_VALUE=10000102;
        public const int GraphicDisplaySimulation_128_128_ID_VALUE = 10000103;
        public const int Drawing_ID_VALUE=10000104;
        public const int DataLogger_ID_VALUE = 10000105;
        public const int Hid_ID_VALUE = 10000106;
        public const int TLEDsControl_ID_VALUE = 10000107;
        public const int JlinkHss_ID_VALUE = 10000108;
        public const int RgbPalette_ID_VALUE = 10000109;
        public const int CompassControl_ID_VALUE = 10000110;
        public const int ClinometerControl_ID_VALUE = 10000111;
        public const int TreeViewControl_ID_VALUE = 10000112;
        public const int JlinkHssControl_ID_VALUE = 10000113;



        //-----------------------Control Shapes-------------------------------
        public const int Boxes_ID_VALUE = 11000000;
        /// <summary>
        /// Shapes use the 11000000 band and have two entries.
        /// </summary>
        public const int Lines_ID_VALUE = 11000001;
        //------------------Control UI Elements-------------------------------
        public const int Slider_ID_VALUE = 12000000;
        /// <summary>
        /// UI input controls run from 12000000 to 12000013.
        /// </summary>
        public const int CustomSlider_ID_VALUE = 12000001;
        public const int CustomSwitch_ID_VALUE = 12000002;

        public const int Checkbox_ID_VALUE = 12000003;
        public const int  PushButton_ID_VALUE= 12000004;
        public const int ToggleButton_ID_VALUE = 12000005;
        public const int RepeatButton_ID_VALUE = 12000006;

        public const int BitControl_ID_VALUE = 12000007;
        public const int Knobs_ID_VALUE=12000008;
        public const int PulldownMenu_ID_VALUE = 12000009;
        public const int RadioButtons_ID_VALUE = 12000010;
        public const int NumericUpDown_ID_VALUE = 12000011;
        public const int TextboxControl_ID_VALUE = 12000012;
        /// <summary>
        /// RadioButtonsControl (12000013) is a separate value from RadioButtons (12000009).
        /// </summary>
        public const int RadioButtonsControl_ID_VALUE = 12000013;
        
        //---------------------------------------------For Branding------------------------
        public const int ARM_ID_VALUE = 20000000;
        /// <summary>
        /// Branding values run from 20000000 to 20000007, with Other last.
        /// </summary>
        public const int Atmel_ID_VALUE = 20000001;
        public const int Cypress_ID_VALUE = 20000002;
        public const int Freescale_ID_VALUE = 20000003;
        public const int Microchip_ID_VALUE = 20000004;
        public const int NXP_ID_VALUE = 20000005;
        public const int Renesas_ID_VALUE = 20000006;
        public const int Other_ID_VALUE = 20000007;
    }
}
