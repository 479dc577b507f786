/*
 * Shows one calibration set as editable fields and copies values between those fields and a
 * CalibrationSetClass object that stores every setting as a string. The control keeps one
 * reference to that object. The constructors and SetCalibrationSettings fill the fields from it,
 * and GetCalibrationSettings writes the fields back into it before returning it. Decimals are
 * stored with a comma separator and parsed back by swapping separators to suit the current
 * culture, so the round trip works whether the culture writes 1.5 or 1,5.
 */
using System;
using System.Windows.Forms;
using CrimpControlSoftware.Properties;

namespace CrimpControlSoftware
{
    public partial class CalibrationSettingsControl : UserControl
    {
        /// <summary>
        /// The set being edited. When one is passed in, this is the caller's own instance, so
        /// FormToCalibrationSettings changes that object rather than a copy.
        /// </summary>
        private CalibrationSetClass CalibrationSet;

        public CalibrationSettingsControl()
        {
            InitializeComponent();
            CalibrationSet = new CalibrationSetClass();
            // InitializeComponent has to run first because it creates the fields. This call then
            // seeds the new set from the designer defaults: for example, a leakage maximum of 0.18
            // is stored as "0,18" and a cycle duration of 6 is stored as "6".
            FormToCalibrationSettings();

            
        }

        /// <summary>
        /// Loads the given set into the fields. Any value that fails to parse, or lies outside a
        /// field's Minimum/Maximum, makes construction throw.
        /// </summary>
        public CalibrationSettingsControl(CalibrationSetClass CalibrationSettings)
        {
            InitializeComponent();
            CalibrationSet = CalibrationSettings;
            CalibrationSettingsToForm();
        }

        /// <summary>
        /// Rebinds the control to another set and overwrites every field from it. Field edits made
        /// since the last GetCalibrationSettings call are not saved to the previous set.
        /// </summary>
        public void SetCalibrationSettings(CalibrationSetClass CalibrationSettings)
        {
            CalibrationSet = CalibrationSettings;
            CalibrationSettingsToForm();

        }
        private void CalibrationSettingsToForm()
        {

            // Formats 1.5 under the current culture to find its decimal separator. "1.5" means a
            // dot culture; anything else, such as "1,5", is handled as a comma culture.
            bool sep = Convert.ToString(1.5).Contains(".");
            if (sep == false)
            {
                // Comma culture: dots become commas before parsing, so "0.18" and "0,18" both load
                // as 0.18. Setting a NumericUpDown Value outside its range throws
                // ArgumentOutOfRangeException, for example a temperature below -40 or a leakage
                // value above 999.99. A null string fails on Replace. Fields assigned before the
                // failing line keep their new values.
                Calib_Temp_Amb_min.Value = Convert.ToDecimal(CalibrationSet.calibAmbTempMin.Replace(".", ","));
                Calib_Temp_Amb_max.Value = Convert.ToDecimal(CalibrationSet.calibAmbTempMax.Replace(".", ","));
                Calib_Temp_Range_min.Value = Convert.ToDecimal(CalibrationSet.calibTempMin.Replace(".", ","));
                Calib_Temp_Range_max.Value = Convert.ToDecimal(CalibrationSet.calibTempMax.Replace(".", ","));
                Calib_Cycle_Duration_max.Value = Convert.ToDecimal(CalibrationSet.calibTimeMax.Replace(".", ","));
                Calib_IHigh_rate.Value = Convert.ToDecimal(CalibrationSet.calibRatioI.Replace(".", ","));
                Calib_DIHigh_rate.Value = Convert.ToDecimal(CalibrationSet.calibRatiodI.Replace(".", ","));
                Calib_DILow_rate.Value = Convert.ToDecimal(CalibrationSet.calibRatiod2I.Replace(".", ","));
                Calib_ICut_above.Value = Convert.ToDecimal(CalibrationSet.calibIDisjAbove.Replace(".", ","));
                Calib_Strength_Min.Value = Convert.ToDecimal(CalibrationSet.calibStrengthMin.Replace(".", ","));
                Calib_Strength_Max.Value = Convert.ToDecimal(CalibrationSet.calibStrengthMax.Replace(".", ","));
                Calib_Leakage_Min.Value = Convert.ToDecimal(CalibrationSet.calibLeakageMin.Replace(".", ","));
                Calib_Leakage_Max.Value = Convert.ToDecimal(CalibrationSet.calibLeakageMax.Replace(".", ","));
                Calib_Leakage_Duration.Value = Convert.ToDecimal(CalibrationSet.calibLeakageTime.Replace(".", ","));
                Calib_Leakage_Timeout.Value = Convert.ToDecimal(CalibrationSet.calibLeakageTimeout.Replace(".", ","));
                Calib_SensorRef.Text = CalibrationSet.calibSensorRef;

            }
            else
            {
                // Dot culture: commas become dots, so the stored "10,5" for the cut-off loads as
                // 10.5.
                Calib_Temp_Amb_min.Value = Convert.ToDecimal(CalibrationSet.calibAmbTempMin.Replace(",", "."));
                Calib_Temp_Amb_max.Value = Convert.ToDecimal(CalibrationSet.calibAmbTempMax.Replace(",", "."));
                Calib_Temp_Range_min.Value = Convert.ToDecimal(CalibrationSet.calibTempMin.Replace(",", "."));
                Calib_Temp_Range_max.Value = Convert.ToDecimal(CalibrationSet.calibTempMax.Replace(",", "."));
                Calib_Cycle_Duration_max.Value = Convert.ToDecimal(CalibrationSet.calibTimeMax.Replace(",", "."));
                Calib_IHigh_rate.Value = Convert.ToDecimal(CalibrationSet.calibRatioI.Replace(",", "."));
                Calib_DIHigh_rate.Value = Convert.ToDecimal(CalibrationSet.calibRatiodI.Replace(",", "."));
                Calib_DILow_rate.Value = Convert.ToDecimal(CalibrationSet.calibRatiod2I.Replace(",", "."));
                Calib_ICut_above.Value = Convert.ToDecimal(CalibrationSet.calibIDisjAbove.Replace(",", "."));
                Calib_Strength_Min.Value = Convert.ToDecimal(CalibrationSet.calibStrengthMin.Replace(",", "."));
                Calib_Strength_Max.Value = Convert.ToDecimal(CalibrationSet.calibStrengthMax.Replace(",", "."));
                Calib_Leakage_Min.Value = Convert.ToDecimal(CalibrationSet.calibLeakageMin.Replace(",", "."));
                Calib_Leakage_Max.Value = Convert.ToDecimal(CalibrationSet.calibLeakageMax.Replace(",", "."));
                Calib_Leakage_Duration.Value = Convert.ToDecimal(CalibrationSet.calibLeakageTime.Replace(",", "."));
                Calib_Leakage_Timeout.Value = Convert.ToDecimal(CalibrationSet.calibLeakageTimeout.Replace(",", "."));
                Calib_SensorRef.Text = CalibrationSet.calibSensorRef;
            }
        }

        /// <summary>
        /// Copies every field into the held set as strings. Whichever branch runs, each number is
        /// written with a comma separator. Under a dot culture 0.18 formats as "0.18" and becomes
        /// "0,18"; under a comma culture it is already "0,18".
        /// </summary>
        private void FormToCalibrationSettings()
        {
            bool sep = Convert.ToString(1.5).Contains(".");
            if (sep == false)
            {
                CalibrationSet.calibAmbTempMin = Calib_Temp_Amb_min.Value.ToString().Replace(".", ",");
                CalibrationSet.calibAmbTempMax = Calib_Temp_Amb_max.Value.ToString().Replace(".", ",");
                CalibrationSet.calibTempMin = Calib_Temp_Range_min.Value.ToString().Replace(".", ",");
                CalibrationSet.calibTempMax = Calib_Temp_Range_max.Value.ToString().Replace(".", ",");
                CalibrationSet.calibTimeMax = Calib_Cycle_Duration_max.Value.ToString().Replace(".", ",");
                CalibrationSet.calibRatioI = Calib_IHigh_rate.Value.ToString().Replace(".", ",");
                CalibrationSet.calibRatiodI = Calib_DIHigh_rate.Value.ToString().Replace(".", ",");
                CalibrationSet.calibRatiod2I = Calib_DILow_rate.Value.ToString().Replace(".", ",");
                CalibrationSet.calibIDisjAbove = Calib_ICut_above.Value.ToString().Replace(".", ",");
                CalibrationSet.calibStrengthMin = Calib_Strength_Min.Value.ToString().Replace(".", ",");
                CalibrationSet.calibStrengthMax = Calib_Strength_Max.Value.ToString().Replace(".", ",");
                CalibrationSet.calibLeakageMin = Calib_Leakage_Min.Value.ToString().Replace(".", ",");
                CalibrationSet.calibLeakageMax = Calib_Leakage_Max.Value.ToString().Replace(".", ",");
                CalibrationSet.calibLeakageTime = Calib_Leakage_Duration.Value.ToString().Replace(".", ",");
                CalibrationSet.calibLeakageTimeout = Calib_Leakage_Timeout.Value.ToString().Replace(".", ",");
                // The sensor reference is stored exactly as typed, with no conversion or checks.
                CalibrationSet.calibSensorRef = Calib_SensorRef.Text;

            }
            else
            {
                CalibrationSet.calibAmbTempMin = Calib_Temp_Amb_min.Value.ToString().Replace(".", ",");
                CalibrationSet.calibAmbTempMax = Calib_Temp_Amb_max.Value.ToString().Replace(".", ",");
                CalibrationSet.calibTempMin = Calib_Temp_Range_min.Value.ToString().Replace(".", ",");
                CalibrationSet.calibTempMax = Calib_Temp_Range_max.Value.ToString().Replace(".", ",");
                CalibrationSet.calibTimeMax = Calib_Cycle_Duration_max.Value.ToString().Replace(".", ",");
                CalibrationSet.calibRatioI = Calib_IHigh_rate.Value.ToString().Replace(".", ",");
                CalibrationSet.calibRatiodI = Calib_DIHigh_rate.Value.ToString().Replace(".", ",");
                CalibrationSet.calibRatiod2I = Calib_DILow_rate.Value.ToString().Replace(".", ",");
                CalibrationSet.calibIDisjAbove = Calib_ICut_above.Value.ToString().Replace(".", ",");
                CalibrationSet.calibStrengthMin = Calib_Strength_Min.Value.ToString().Replace(".", ",");
                CalibrationSet.calibStrengthMax = Calib_Strength_Max.Value.ToString().Replace(".", ",");
                CalibrationSet.calibLeakageMin = Calib_Leakage_Min.Value.ToString().Replace(".", ",");
                CalibrationSet.calibLeakageMax = Calib_Leakage_Max.Value.ToString().Replace(".", ",");
                CalibrationSet.calibLeakageTime = Calib_Leakage_Duration.Value.ToString().Replace(".", ",");
                CalibrationSet.calibLeakageTimeout = Calib_Leakage_Timeout.Value.ToString().Replace(".", ",");
                CalibrationSet.calibSensorRef = Calib_SensorRef.Text;
            }
        }

        /// <summary>
        /// Parses one stored number. A comma culture reads it directly; a dot culture first swaps
        /// commas for dots, so "10,5" yields 10.5 either way. Malformed text makes
        /// Convert.ToDecimal throw FormatException.
        /// </summary>
        private decimal CalibrationSettingsConvert(string value)
        {
            bool sep = Convert.ToString(1.5).Contains(".");
            if (sep == false)
            {
                return Convert.ToDecimal(value);
            }
            else
            {
                return Convert.ToDecimal(value.Replace(",", "."));

            }
        }
        /// <summary>
        /// Syncs the fields into the held set before returning it, so the caller gets the current
        /// screen values. The returned object is the same instance the control keeps editing, not a
        /// snapshot.
        /// </summary>
        public CalibrationSetClass GetCalibrationSettings()
        {
            FormToCalibrationSettings();
            return CalibrationSet;
        }
    }
}
