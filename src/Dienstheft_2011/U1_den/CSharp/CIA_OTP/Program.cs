/*
 * Prints 10000 five-digit random groups as a paged sheet headed by an agent number, on screen or
 * into OTP.txt. Main asks for the optional parameters and then draws values until 10000 groups
 * have been printed. The repeat budgets control how often a value may come out a second, third or
 * fourth time. Ausgabe formats each group and keeps the column, line and page counters in static
 * fields across calls. NaechsteZufallszahl supplies the raw random numbers.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace ConsoleApplication1
{
    class Program
    {
        /// <summary>
        /// Layout position shared by all Ausgabe calls: column within the line (1..5), line within
        /// the page, and the number of the next page header.
        /// </summary>
        static int spalte = 1, seite = 1, zeile = 1;

        static int Main()
        {
            // Counts how often each value 0..99998 has already been printed; it is indexed by the
            // drawn value.
            byte[] Ziehungen = new byte[100000];
            bool DateiAusgabe = false;
            bool Debug = false;

            int i, zufall, kryptozahl;
            // Budgets for how many values may appear a fourth, third or second time; the defaults
            // are 1, 18 and 921.
            int Quadplex = 1, Debug_Quad;
            int Triplex = 18, Debug_Triple;
            int Duplex = 921, Debug_Double;

            string antw;
            string aNo = "33/0254";
            RandomNumberGenerator zufallsgenerator = RandomNumberGenerator.Create();

            TextReader Standard_Input = System.Console.In;
            TextWriter Standard_Output = System.Console.Out;

            Standard_Output.WriteLine("Standartparameter:");
            Standard_Output.WriteLine("Agenten Nr.: " + aNo + " :");
            Standard_Output.WriteLine("Bildschirmausgabe");
            Standard_Output.WriteLine("Wiederholungen: Quadplex = {0}; Triplex = {1}; Duplex = {2}", Quadplex, Triplex, Duplex);
            Standard_Output.WriteLine("Debug - Ausgeben der Wiederholungen: OFF");

            Standard_Output.Write("Wollen Sie Parameter vorgeben? ( J / N ) ");
            antw = Standard_Input.ReadLine().ToUpper();

            if (antw == "J")   // Parametereingabe
            {
                Standard_Output.WriteLine("Mit ENTER werden Parameter nicht verändert.");
                Standard_Output.Write("Agenten Nr. " + aNo + " : ");
                antw = Standard_Input.ReadLine();
                if (antw != "")
                { aNo = antw; }
                Standard_Output.WriteLine();

                Standard_Output.WriteLine("Bildschirm- / Datei- Ausgabe ?");
                Standard_Output.Write("B oder D drücken: ");
                antw = Standard_Input.ReadLine().ToUpper();
                if (antw == "D")
                { DateiAusgabe = true; }
                else
                { DateiAusgabe = false; }
                Standard_Output.WriteLine();

                Standard_Output.Write("(1*) Quadplex (4fach) Wiederholungen: ");
                antw = Standard_Input.ReadLine();
                if (antw != "")
                { Quadplex = Convert.ToInt16(antw); }
                Standard_Output.WriteLine();

                Standard_Output.Write("(18*) Triplex (3fach) Wiederholungen: ");
                antw = Standard_Input.ReadLine();
                if (antw != "")
                { Triplex = Convert.ToInt16(antw); }
                Standard_Output.WriteLine();

                Standard_Output.Write("(921*) Douplex (2fach) Wiederholungen: ");
                antw = Standard_Input.ReadLine();
                if (antw != "")
                { Duplex = Convert.ToInt16(antw); }
                Standard_Output.WriteLine();

                Standard_Output.Write("Debug: Angaben der Wiederholungen und Seitenformat drucken ( J / N ): ");
                antw = Standard_Input.ReadLine().ToUpper();
                if (antw != "")
                {
                    if (antw == "J") Debug = true; else Debug = false;
                }
            }

            // OTP.txt is created or truncated even when output goes to the screen.
            StreamWriter file_Output = new StreamWriter(new FileStream("OTP.txt", FileMode.Create));
            // Only Console.Out is redirected, so the groups from Ausgabe go to the file while
            // Standard_Output keeps prompts and debug text on the console.
            if (DateiAusgabe) Console.SetOut(file_Output);

            Standard_Output.WriteLine();

            // Feld löschen
            for (i = 0; i < 99999; i++)
            { Ziehungen[i] = 0; }

            zufall = NaechsteZufallszahl(zufallsgenerator);
            kryptozahl = 10000;
            Debug_Quad = Quadplex; // Debug_Quad : Quadplex Wiederholungen
            Debug_Double = Duplex; // Debug_Double : Duplex Wiederholungen
            Debug_Triple = Triplex; // Debug_Triple :Triplex Wiederholungen

            while (kryptozahl > 0)
            {
                // Both operands are non-negative, so the XOR is too; the modulo then gives an
                // index of 0..99998.
                zufall = zufall ^ NaechsteZufallszahl(zufallsgenerator);
                zufall = zufall % 99999;
                // A value already printed four times hits no case and is simply redrawn. A value's
                // repeat is also skipped once the matching budget reaches zero.
                switch (Ziehungen[zufall])
                {
                    case 0: // die Zufallszahl wurde noch nicht gezogen
                        Ausgabe(zufall, aNo, Debug);
                        Ziehungen[zufall]++;
                        kryptozahl--;
                        break;
                    case 1: // die Zufallszahl wurde zum ersten mal wiederholt
                        if (Duplex > 0)
                        {
                            Duplex--;
                            Ausgabe(zufall, aNo, Debug);
                            Ziehungen[zufall]++;
                            kryptozahl--;
                        }
                        break;
                    case 2: // die Zufallszahl wurde zum zweiten mal wiederholt
                        if (Triplex > 0)
                        {
                            Triplex--;
                            Ausgabe(zufall, aNo, Debug);
                            Ziehungen[zufall]++;
                            kryptozahl--;
                        }
                        break;
                    case 3:
                        if (Quadplex > 0)
                        {
                            Quadplex--;
                            Ausgabe(zufall, aNo, Debug);
                            Ziehungen[zufall]++;
                            kryptozahl--;
                        }
                        break;
                }
            }  // while

            // Reports how many repeats of each kind were used: the initial budget minus what
            // remains.
            if (Debug)
            {
                Standard_Output.WriteLine();
                Standard_Output.WriteLine("Debug Repeat, Quad {0}, Tripple {1}, Double {2}",
                    Debug_Quad - Quadplex, Debug_Triple - Triplex, Debug_Double - Duplex);
            }

            if (DateiAusgabe) file_Output.Close();
            Standard_Output.WriteLine("Press Enter then continue");
            // Returns the code of the first character typed, or -1 at end of input, as the exit
            // code.
            return Standard_Input.Read();
        }// Main

        static void Ausgabe(int zufall, string aNo, bool Debug)
        {
            int i,  l;
            string Zahltext;
            string txt = " ";
   
            
            // Pads to five digits behind one leading space, e.g. 42 gives " 00042".
            Zahltext = zufall.ToString();
            for (i = 5; i > Zahltext.Length; i--) // die Gruppen nciht unter 5 Zeichen lang
            { txt = txt + "0"; }
            txt = txt + Zahltext;

            // After five groups the line is ended and the line counter advances.
            if (spalte > 5)
            {
                Console.WriteLine();
                spalte = 1;
                zeile++;
            }

            // A header is printed when the 25 lines of a page are used up. Without Debug it is
            // also printed before the very first group. With Debug, page one has no header.
            if ((zeile > 25) | ((seite == 1) && (!Debug)))
            {
                string tmp;
                string txt2 = "";
                for (l = 0; l < 30; l++)
                { txt2 = txt2 + "-"; }
                Console.WriteLine(txt2);

                txt2 = "";
                // Roughly centres the agent number in 30 columns: "33/0254" has length 7, 7/2 = 3,
                // so 12 spaces go in front.
                for (l = 0; l < 15 - aNo.Length / 2; l++)
                { txt2 = txt2 + " "; }
                txt2 = txt2 + aNo;

                l = txt2.Length;
                // Pads to column 28 so the two-digit page number, e.g. "01", ends the header line
                // at width 30.
                for (; l < 28; l++)
                { txt2 = txt2 + " "; }
     
                if (seite < 10) { tmp = "0" + seite.ToString(); }
                else { tmp = seite.ToString(); }
                txt2 = txt2 + tmp;

                Console.WriteLine("{0}", txt2);
                zeile = 1;
                seite++;
            }

            spalte++;
            Console.Write(txt);

        }// Ausgabe

        private static int NaechsteZufallszahl(RandomNumberGenerator rng)
        {
            byte[] puffer = new byte[4];
            rng.GetBytes(puffer);
            // Masking off the sign bit yields 0..int.MaxValue from four random bytes.
            return BitConverter.ToInt32(puffer, 0) & int.MaxValue;
        }

    }// Program
}// Namespace
