namespace SmartKey
{
    /// <summary>
    /// One row of testList, four slots wide. For each slot n: _K, _T, _M show its key, delay or
    /// pointer view, _TL the delay label and _Time_Enable the delay box ("Visible" or "Hidden");
    /// _KB is the key text, _X and _Y the position, _Time the delay in ms; tag n is the index of
    /// its step in the key's actions, tip n its tooltip, Arrow n the arrow after it.
    /// </summary>
    public class KBBtnStyle_Sel
    {
        public string KB_IMG { get; set; }
        public string TI_IMG { get; set; }
        public string MS_IMG { get; set; }
        public string tip0 { get; set; }
        public string tag0 { get; set; }
        public string Arrow0 { get; set; }
        public string tip1 { get; set; }
        public string tag1 { get; set; }
        public string Arrow1 { get; set; }
        public string tip2 { get; set; }
        public string tag2 { get; set; }
        public string Arrow2 { get; set; }
        public string tip3 { get; set; }
        public string tag3 { get; set; }
        public string Arrow3 { get; set; }
        public string KBBtnStyle0_K { get; set; }
        public string KBBtnStyle0_T { get; set; }
        public string KBBtnStyle0_TL { get; set; }
        public string KBBtnStyle0_M { get; set; }
        public string KBBtnStyle0_Time_Enable { get; set; }
        public string KBBtnStyle0_KB { get; set; }
        public string KBBtnStyle0_X { get; set; }
        public string KBBtnStyle0_Y { get; set; }
        public string KBBtnStyle0_Time { get; set; }
        public string KBBtnStyle1_K { get; set; }
        public string KBBtnStyle1_T { get; set; }
        public string KBBtnStyle1_TL { get; set; }
        public string KBBtnStyle1_M { get; set; }
        public string KBBtnStyle1_Time_Enable { get; set; }
        public string KBBtnStyle1_KB { get; set; }
        public string KBBtnStyle1_X { get; set; }
        public string KBBtnStyle1_Y { get; set; }
        public string KBBtnStyle1_Time { get; set; }
        public string KBBtnStyle2_K { get; set; }
        public string KBBtnStyle2_T { get; set; }
        public string KBBtnStyle2_TL { get; set; }
        public string KBBtnStyle2_M { get; set; }
        public string KBBtnStyle2_Time_Enable { get; set; }
        public string KBBtnStyle2_KB { get; set; }
        public string KBBtnStyle2_X { get; set; }
        public string KBBtnStyle2_Y { get; set; }
        public string KBBtnStyle2_Time { get; set; }
        public string KBBtnStyle3_K { get; set; }
        public string KBBtnStyle3_T { get; set; }
        public string KBBtnStyle3_TL { get; set; }
        public string KBBtnStyle3_M { get; set; }
        public string KBBtnStyle3_Time_Enable { get; set; }
        public string KBBtnStyle3_KB { get; set; }
        public string KBBtnStyle3_X { get; set; }
        public string KBBtnStyle3_Y { get; set; }
        public string KBBtnStyle3_Time { get; set; }
    }
}
