using System.Collections.Generic;
using UnityEngine;

//jsonText总数据
public class JsonTestData
{
    //玩家信息
    public List<PlayerMessage> lsPlayerMessage;

    //需要公开且知道的信息
    public List<MessageStruct> lsMessageStruct;

    //任务信息
    public List<TaskMessage> lsTaskMessage;
}

//玩家信息
[System.Serializable]
public class PlayerMessage
{
    //玩家ID
    public int PlayerId;

    //玩家排序（服务器序号）
    public int PlayerOrder;

    //玩家姓名
    public string PlayerName;

    //玩家公司
    public string PlayerCompany;

    //玩家岗位
    public string PlayerJob;

    //备注
    public string Mark;

    //玩家场景装备信息
    public List<EquipMessage> PlayerEquip;


}

//玩家场景装备信息
[System.Serializable]
public class EquipMessage
{
    //装备ID
    public int EquipId;

    //装备姓名
    public string EquipName;
}

//需要公开且知道的信息
[System.Serializable]
public class MessageStruct
{

    //信息ID
    public int MessageId;

    //信息排序（服务器序号）
    public int MessageOrder;

    //信息标题
    public string MessageTitle;

    //信息内容
    public string MessageContent;
}

//任务信息
[System.Serializable]
public class TaskMessage
{

    //任务ID
    public int TaskId;

    //任务排序（服务器序号）
    public int TaskOrder;

    //任务截至时间
    public string TaskTime;

    //任务内容
    public string TaskContent;

    //任务是否完成
    public int IsDone;

    //当前任务是否已经完成
    public List<EveryOneTaskIsDone> everyOneTaskIsDoneMessaage;


}

//当前任务是否已经完成
[System.Serializable]
public class EveryOneTaskIsDone
{

    //玩家ID
    public int PlayerId;

    //玩家是否完成，0：未完成，1：已完成，2：已完成需要确认
    public int PlayerIsDone;
}
