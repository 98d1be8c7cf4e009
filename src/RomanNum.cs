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
            // Wraps into 0..MaxVal-1. With MaxVal 25, a level of 25 becomes 0 and shows an empty
            // label. A negative value stays negative and also gives empty text. A MaxVal of 0
            // throws DivideByZeroException.
            CurrVal=value%MaxVal;
            m_label.text=convertroman(CurrVal);
        }
    }
    
    void Awake()
    {
        m_label = GetComponent<UILabel>();
    }
    
    void Start()
    {
        m_label.text=convertroman(CurrVal);
        
    }
    
    // Update is called once per frame
    void Update()
    {
    }
    
    /// <summary>
    /// Tens come from number/10 and units from number%10, so 23 gives "XX" + "III" = "XXIII".
    /// </summary>
    private string convertroman(int number)
    {
        Logger.Log("roman numeral is "+number);
        int num1=number/10;
        string RomNum=string.Empty;

        for(int i=0;i < num1;i++)
        {
            if(num1==0)
                break;
            if(num1==5)
            {
                RomNum+="L";
                break;
            }
            else if(num1==4)
            {
                RomNum+="XL";
                break;
            }
            else if(num1==9)
            {
                RomNum+="XC";
                break;
            }
            else if(num1==10)
            {
                RomNum+="C";
                break;
            }
            else
            {
                if(num1>5 && num1<9)
                {
                    RomNum+="L";
                    num1 -= 5;
                    // Restarts the loop so the remaining tens are checked again, so 70 gives "L"
                    // then "XX".
                    i=-1;
                }
                else if(num1>10)
                {
                    RomNum+="C";
                    num1 -= 10;
                    i=-1;
                }
                else
                    RomNum+="X";
            }
        }
        int num2=number%10;
        for(int i=0;i < num2;i++)
        {
            if(num2==0)
                break;
            if(num2==5)
            {
                RomNum+="V";
                break;
            }
            else if(num2==4)
            {
                RomNum+="IV";
                break;
            }
            else if(num2==9)
            {
                RomNum+="IX";
                break;
            }
            else if(num2==10)
            {
                RomNum+="X";
                break;
            }
            else
            {
                if(num2>5 && num2<9)
                {
                    RomNum+="V";
                    num2 -= 5;
                    // Same restart for units, so 8 gives "V" then "III".
                    i=-1;
                }
                else
                    RomNum+="I";
            }
        }
        return RomNum;
    }
}
