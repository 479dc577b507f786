namespace CrimpControlSoftware
{
    /// <summary>
    /// One calibration and pressure test set. Every value is held as text with a comma as the
    /// decimal separator, as CalibrationSettingsControl writes it; the defaults are the
    /// designer's.
    /// </summary>
    public class CalibrationSetClass
    {
        public string Parameters_Name;
        public string calibAmbTempMin;
        public string calibAmbTempMax;
        public string calibTempMin;
        public string calibTempMax;
        public string calibTimeMax;
        public string calibRatioI;
        public string calibRatiodI;
        public string calibRatiod2I;
        public string calibIDisjAbove;
        public string calibStrengthMin;
        public string calibStrengthMax;
        public string calibLeakageMin;
        public string calibLeakageMax;
        public string calibLeakageTime;
        public string calibLeakageTimeout;
        public string calibSensorRef;

        public CalibrationSetClass()
        {
            Parameters_Name = "";
            calibAmbTempMin = "19";
            calibAmbTempMax = "21";
            calibTempMin = "-10";
            calibTempMax = "50";
            calibTimeMax = "6";
            calibRatioI = "60";
            calibRatiodI = "60";
            calibRatiod2I = "60";
            calibIDisjAbove = "10,5";
            calibStrengthMin = "0,12";
            calibStrengthMax = "0,20";
            calibLeakageMin = "0,10";
            calibLeakageMax = "0,18";
            calibLeakageTime = "6";
            calibLeakageTimeout = "10";
            calibSensorRef = "";
        }
    }
}
