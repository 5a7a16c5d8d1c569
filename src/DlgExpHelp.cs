using UnityEngine;


/*
 * 经验计算器
 * 
 * */ 
public class DlgExpHelp : DlgPanel {
}
