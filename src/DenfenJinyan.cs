/*
 * Builds the results screen's experience and level display. Today's total and best time for the
 * current exercise are compared with the targets for the stored current level. Each target met for
 * the first time today adds 10 experience and stores a flag, so it pays once per day. If
 * experience then reaches the threshold of the level read at the start, the level is raised once.
 * The labels show experience, the new threshold, the reward and the target values.
 */
using UnityEngine;

public class DenfenJinyan : MonoBehaviour {

	 public GameObject defenDengji ;
	 public GameObject gongjiHuode ;
	 public GameObject ShuliangWancheng;
	 public GameObject YongshiWancheng;
	 public GameObject renwuYongshi;
	 public GameObject renwuShuliang;
	 public GameObject dapojilu;
	 public GameObject defenjinriwancheng;
	 public GameObject defenjinrizuijia;
	 public GameObject yiwancheng1;
	 public GameObject yiwancheng2;
	 public GameObject tiaozhan30yongshi;
	void Start () {
		string dateMorning=System.DateTime.Now.ToString("yyyyMMdd");
		 int dangqiandengji=int.Parse(God.DengjiTiqu());
		// The threshold is taken before any reward is added, so the level-up check compares
		// against the old level's requirement.
		int dengjiShengji=God.ShengjiJinyan(dangqiandengji);

		int shuliang=God.RenwuShuliang(int.Parse(God.DangqiandengjiTiqu()));
		int total=int.Parse(God.TotalDataTiqu(God.kemu,dateMorning));

		int yongshi=God.RenwuYongshi(int.Parse(God.DangqiandengjiTiqu()));
		int best=int.Parse(God.BestDataTiqu(God.kemu,dateMorning));

		bool ShuliangGet=God.PanduanShuliangRenwuTiqu(God.kemu,dateMorning);
		bool YongshiGet=God.PanduanYongshiRenwuTiqu(God.kemu,dateMorning);

		int gongji =0;//获得奖励经验的显示情况思路：在最后获得经验达到升级经验之前设置一个变化量，表示获得经验的减影
		if(  total >= shuliang && !ShuliangGet ){//且之前未获得过奖励
			God.JinyanCunru(10);
			God.PanduanShuliangRenwuCunru(God.kemu,dateMorning);
			gongji+=10;
			ShuliangWancheng.SetActive(true);
			yiwancheng1.SetActive(true);
			defenjinriwancheng.GetComponent<UILabel>().color=new Color(0,1,0);
		}
		// The time task is met when today's best is at or under the target time, so a lower time
		// is better.
		if( best <= yongshi && !YongshiGet ){
			God.JinyanCunru(10);
			God.PanduanYongshiRenwuCunru(God.kemu,dateMorning);
			gongji+=10;
			YongshiWancheng.SetActive(true);
			yiwancheng2.SetActive(true);
			defenjinrizuijia.GetComponent<UILabel>().color=new Color(0,1,0);
		}


		
		//获取当前经验及升级经验
		int jinyan=int.Parse(God.JinyanTiqu());

		//进行判断，如果有升级
		bool shengji=false;
		// Experience is re-read after both awards, and only one level-up check is made per visit.
		if(int.Parse(God.JinyanTiqu())>=dengjiShengji){
			God.DengjiCunru();//获取前后不能混乱，否则可能会获得到错误的当前等级
			shengji=true;
		}
		//升级后的值
		int dangqiandengji2=int.Parse(God.DengjiTiqu());
		int dengjiShengji2=God.ShengjiJinyan(dangqiandengji2);

		// jinyan was read before DengjiCunru, so this shows that experience value against the new
		// level's threshold.
		base.GetComponent<UILabel>().text=jinyan.ToString()+" /"+dengjiShengji2.ToString();
		if(shengji==true){
			defenDengji.GetComponent<UILabel>().text="LV"+dangqiandengji2.ToString()+" ▲";	
			defenDengji.GetComponent<UILabel>().color=new Color(0,1,0);
		}else{
			defenDengji.GetComponent<UILabel>().text="LV"+dangqiandengji2.ToString();	
		}
		gongjiHuode.GetComponent<UILabel>().text="获得奖励：  EXP +"+gongji.ToString() ;
		renwuYongshi.GetComponent<UILabel>().text="/"+Zuihaochengji.Tofenmiao(God.RenwuYongshi(int.Parse(God.DangqiandengjiTiqu())).ToString()) ;
		renwuShuliang.GetComponent<UILabel>().text="/"+God.RenwuShuliang(int.Parse(God.DangqiandengjiTiqu())).ToString()+"个" ;
		// The record flag is cleared here, so the record banner appears once per record.
		if(God.pojilu==true){
			God.pojilu=false;
			dapojilu.SetActive(true);//表示破纪录
			tiaozhan30yongshi.GetComponent<UILabel>().color=new Color(0,1,0);//纪录变绿色

		}
		// The flags were read before awarding, so these lines mark tasks already rewarded on an
		// earlier visit today.
		if (ShuliangGet) {
			defenjinriwancheng.GetComponent<UILabel>().color=new Color(0,1,0);
			yiwancheng1.SetActive(true);
		}
		if (YongshiGet) {
			defenjinrizuijia.GetComponent<UILabel>().color=new Color(0,1,0);
			yiwancheng2.SetActive(true);
		}
	}
}
