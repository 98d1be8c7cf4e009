/*
 * Shows a number as Roman numerals on the sibling UILabel. Setting RomanVal wraps the value by
 * MaxVal and redraws the label through convertroman, which writes the tens digit first and then
 * the units digit.
 */
using UnityEngine;

public class RomanNum: MonoBehaviour
{
    private UILabel m_label;
    private int CurrVal=1;
    public int MaxVal=25;
    
    public int RomanVal
    {
        get
        {
            return CurrVal;
        }
        set
        {
            Logger.Log("Set level to "+value);
            // With MaxVal 25, setting 27 shows "II", while 25 wraps to 0 and, like any negative
            // value, converts to an empty string.
            CurrVal=value%MaxVal;
            // This needs m_label to have been set in Awake.
            m_label.text=convertroman(CurrVal);
        }
    }
    
    void Awake()
    {
        m_label = GetComponent<UILabel>();
    }
    
    void Start()
    {
        // The initial value 1 is shown without going through the setter, so it is not wrapped by
        // MaxVal.
        m_label.text=convertroman(CurrVal);
        
    }
    
    // Update is called once per frame
    void Update()
    {
    }
    
    private string convertroman(int number)
    {
        Logger.Log("roman numeral is "+number);
        int tens=number/10;
        string RomNum=string.Empty;

        for(int i=0;i < tens;i++)
        {
            if(tens==0)
                break;
            if(tens==5)
            {
                RomNum+="L";
                break;
            }
            else if(tens==4)
            {
                RomNum+="XL";
                break;
            }
            else if(tens==9)
            {
                RomNum+="XC";
                break;
            }
            else if(tens==10)
            {
                RomNum+="C";
                break;
            }
            else
            {
                // For 6 to 8 tens, or more than 10, the large letter is added, tens is reduced and
                // i=-1 restarts the loop, so 70 gives "L" and then "XX".
                if(tens>5 && tens<9)
                {
                    RomNum+="L";
                    tens -= 5;
                    i=-1;
                }
                else if(tens>10)
                {
                    RomNum+="C";
                    tens -= 10;
                    i=-1;
                }
                else
                    RomNum+="X";
            }
        }
        // Units follow the same scheme, so 8 gives "V" and then "III"; units is always 0 to 9, so
        // its 10 branch never runs.
        int units=number%10;
        for(int i=0;i < units;i++)
        {
            if(units==0)
                break;
            if(units==5)
            {
                RomNum+="V";
                break;
            }
            else if(units==4)
            {
                RomNum+="IV";
                break;
            }
            else if(units==9)
            {
                RomNum+="IX";
                break;
            }
            else if(units==10)
            {
                RomNum+="X";
                break;
            }
            else
            {
                if(units>5 && units<9)
                {
                    RomNum+="V";
                    units -= 5;
                    i=-1;
                }
                else
                    RomNum+="I";
            }
        }
        return RomNum;
    }
}
