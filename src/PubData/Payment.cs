/*
 * Plain record for one payment line: ids, a name, type codes and several int money and count
 * fields. Every field is public, starts at 0 or null and is never checked.
 */
namespace WelsaLia.PubData
{
    public class Payment
    {      
        public int Id;
        public string Name;      
        public int PaymentType;  
        public int ChangeType;
        public int Yhjid;
        public int PayedMoney;     
        public int MorePayedMoney;     
        public int realuserMoney;           
        public int zlclfs;              
        public int mZLYYJE;          
        public int xssx;                         
        public int bj_jf;	                     
        public int yYje;                         
        public int sumSkfsMoney;	               
        public int sumSkfsNumber;                 
        public int bjfp;
    }
}
