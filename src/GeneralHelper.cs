using System;

public class GeneralHelper {

    public GeneralHelper(){
        
    }

    /// <summary>
    /// Funzione che formatta la stringa di testo del time
    /// </summary>
    /// <param name="fTime"></param>
    private String FormatTime(float fTime) {
	
	    TimeSpan ts = TimeSpan.FromSeconds(fTime);
	    // Only minutes and seconds are printed: 125.4 seconds gives "02:05".
	    return String.Format("{1:D2}:{2:D2}", ts.Hours,ts.Minutes,ts.Seconds,ts.Milliseconds);

    }
}
