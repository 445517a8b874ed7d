// 门店网页的回调: 程序把读卡、写卡的结果交给这些函数
function cardReadyNtf(userInfo) {
    console.log('cardReadyNtf ' + userInfo);
}

function readCardResult(result) {
    console.log('readCardResult ' + result);
}

function writeCardResult(result) {
    console.log('writeCardResult ' + result);
}
