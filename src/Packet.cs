using System;
using System.Text;

using UnityEngine;

/// <summary>
/// Builds an outgoing packet as a header (size, then ID) followed by appended fields, or parses a
/// received one. Every Get must mirror the sender's Add order and types.
/// </summary>
public class Packet 
{
    const string TAG = "Packet";

    public PacketHeader m_Header;           // 패킷 헤더

    public int m_Signal;

    byte[] m_pData; 	                    // 패킷 데이터들

    /// <summary>
    /// After SetID or Clear(nID, size) this is buffer capacity. After SetHeader or SetData it is
    /// the write end. After GetHeader it is the received packet's size.
    /// </summary>
    short m_nDataSize;  		            // 패킷의 실제 크기
    short m_nRecvOffset;                    // Data Recv 시 Out 할 위치를 지정
    short m_nSendOffset;                    // Data Send 시 In 할 위치를 지정

    public bool m_bIsEncrypted;             // 암호화 여부
    public bool m_bIsDecrypted;             // 복호화 여부

    //정보 세팅
    public void SetID( COMM_MSG nID )
    {
        m_Header = new PacketHeader();
        m_nDataSize = GD.DF_DEFAULT_BUFFER_SIZE;
        m_bIsEncrypted = false;
        m_bIsDecrypted = false;
        if (0 < m_nDataSize)
        {
            m_pData = new byte[m_nDataSize + 10];                   // DataSize만큼 동적 할당

            Array.Clear(m_pData, 0, m_pData.Length);

            m_Header.m_nSize = m_pData[0];              // BigEndian
            m_Header.m_nID = m_pData[2];                // 각각 2바이트만큼 크기 차이가 난다

            // Puts the write cursor at the end of the header. This must happen before any field is
            // added.
            Initialize(0);

            m_Header.m_nID = (short)nID;
            // Header-only size. It must equal CPacket.TCPIP_HEADER_SIZE, because the write cursor
            // starts there and Encrypt skips that many bytes.
            m_Header.m_nSize = 4;

            // 멤버 채움
            var nChar0 = new Byte[2];
            Array.Clear(nChar0, 0, nChar0.Length);
            // BitConverter writes in host byte order. Size goes to bytes 0-1 and ID to bytes 2-3,
            // the same layout PacketHeader.setObjectToB produces.
            nChar0 = BitConverter.GetBytes(m_Header.m_nSize);
            Buffer.BlockCopy(nChar0, 0, m_pData, 0, nChar0.Length);

            // 멤버 채움
            var nChar1 = new Byte[2];
            Array.Clear(nChar1, 0, nChar1.Length);
            nChar1 = BitConverter.GetBytes(m_Header.m_nID);
            Buffer.BlockCopy(nChar1, 0, m_pData, 2, nChar1.Length);
        }
        else
        {                                                       // 사이즈 0이면, 데이타 0 세팅
            m_pData = null;
        }      
    }
    //정보 클리어
    public void Clear( short nID, short nBufferSize )
    {
        // Same as SetID, but with a caller-chosen capacity. A size of 0 or less leaves m_pData
        // null.
        m_Header = new PacketHeader();
        m_nDataSize = nBufferSize;
        m_bIsEncrypted = false;
        m_bIsDecrypted = false;
        if (0 < m_nDataSize)											            // 두번째는 Data User가 입력해 준 값을 DataSize로 지정
        {
            m_pData = new byte[m_nDataSize + 10];                   // DataSize만큼 동적 할당

            Array.Clear(m_pData, 0, m_pData.Length);

            m_Header.m_nSize = m_pData[0];              // BigEndian
            m_Header.m_nID = m_pData[2];                // 각각 2바이트만큼 크기 차이가 난다

            Initialize(0);
            // 32767 (short.MaxValue) means keep the ID already read from the just-cleared buffer
            // instead of nID.
            if (nID != 32767)
            {
                m_Header.m_nID = nID;
            }

            m_Header.m_nSize = 4;
            m_Header.setObjectToB();
            m_Header.BToSource(m_pData, 0);
        }
        else
        {                                                                   // 사이즈 0이면, 데이타 0 세팅
            m_pData = null;
        }
    }

    /// <summary>
    /// Grows only. When nSize exceeds capacity, a cleared array of nSize + 10 bytes receives the
    /// old first m_nDataSize bytes. Either way the write cursor returns to the header end and both
    /// crypto flags reset.
    /// </summary>
    public void Initialize(short nSize) // 0으로 초기화
    {
        m_bIsEncrypted = false;
        m_bIsDecrypted = false;
        if (nSize > m_nDataSize)              //  추가
        {
            byte[] pTempData;

            pTempData = m_pData;            //  추가
            short nDataSize = m_nDataSize;

            m_nDataSize = nSize;
            m_pData = new byte[m_nDataSize + 10];

            Array.Clear(m_pData, 0, m_pData.Length);
            Buffer.BlockCopy(pTempData, 0, m_pData, 0, nDataSize);
        }
        m_Header.m_nSize = m_pData[0];              // BigEndian
        m_Header.m_nID = m_pData[2];                // 각각 2바이트만큼 크기 차이가 난다

        InitializeBufferPosition();
    }
    public void InitializeBufferPosition()	// Data를 넣을 때 시작 버퍼 위치
    {
        m_nSendOffset = CPacket.TCPIP_HEADER_SIZE;
    }

    //ID 가져오기
    public short GetID()
    {
        return m_Header.m_nID;
    }
    //Size 가져오기
    public short GetSize()
    {
        return m_Header.m_nSize;
    }

    //정보 암호화
    public void Encrypt(int nEncryptVariable)
    {
        // The flag stops a second call from XOR-ing again, which would undo the first.
        if (m_bIsEncrypted) return;
        m_bIsEncrypted = true;

        int nVariable;  // 암호화때 사용할 변수
        // Only the low 8 bits of the key affect the data. A key of 0 or less falls back to the
        // packet size: size 20 XORs each payload byte with 20. The header stays plain, so the
        // receiver can derive the same key.
        if (0 < nEncryptVariable) nVariable = nEncryptVariable;     // 암호화 변수의 값이 0보다 크면 암호화 때 사용할 변수는 암호화 변수의 값
        else nVariable = GetSize();                                 // 암호화 변수의 값이 0이하면 암호화 때 사용할 변수는 패킷의 크기와 같다

        // start of encrypt
        for (short i = 0; i < (GetSize() - CPacket.TCPIP_HEADER_SIZE); ++i)                                  // 전체 패킷 사이즈 - 4 (시작번호, 암호화 변수) = 전체 Data Size
        {
            m_pData[CPacket.TCPIP_HEADER_SIZE + i] = (byte)(m_pData[CPacket.TCPIP_HEADER_SIZE + i] ^ nVariable);   // 4번지부터 Data Size(GetSize() - 4)만큼 암호화 변수로 xor 연산을 한다.
        }
        // end of encrypt
    }
    //정보 복호화
    public void Decrypt(int nDecryptVariable)
    {
        // XOR is its own inverse, so this must use the same key rule as Encrypt.
        if (m_bIsDecrypted) return;
        m_bIsDecrypted = true;

        int nVariable;
        if (0 < nDecryptVariable) nVariable = nDecryptVariable;
        else nVariable = GetSize();

        // start of decrypt
        for (short i = 0; i < (GetSize() - CPacket.TCPIP_HEADER_SIZE); ++i)
        {
            m_pData[CPacket.TCPIP_HEADER_SIZE + i] ^= (byte)nVariable;
        }
        // end of decrypt
    }

    //정보 추가
    public void Add(string s)
    {
        // String을 받아 Byte로 변환 후 넣어준다
        GD.LOG(TAG, "Packet Add String :" + s);

        int nSizeB = (s == null) ? 0 : Encoding.UTF8.GetByteCount(s);

        // A null string writes nothing, not even a terminator, so the reader's next Get lands on
        // the following field.
        if (s == null)
        {
            GD.LOG(TAG, "Packet Add s = null");
            return;
        }
        // A string whose UTF-8 length reaches DF_MAX_STRING_SIZE is dropped the same way.
        if (nSizeB >= GD.DF_MAX_STRING_SIZE)
        {
            GD.LOG(TAG, "Packet Add s.Length >= GD.DF_MAX_STRING_SIZE");
            return;
        }
        // One extra byte is reserved but not written. It stays zero from the cleared buffer and
        // ends the string for GetString, so "abc" takes 4 bytes.
        short nSize = (short)(nSizeB + 1);

        // A value that would bring the size to capacity or beyond is dropped without any error.
        if (GetSize() + nSize >= m_nDataSize) // size : 추가되는 데이터 사이즈 
        {
            GD.LOG(TAG, "Packet Add GetSize() + nSize >= m_nDataSize");
            return;
        }

        if (m_nSendOffset + nSize >= m_nDataSize) // size : 추가되는 데이터 사이즈 
        {
            GD.LOG(TAG, "m_nSendOffset + nSize >= m_nDataSize");
            // Grows capacity by the item size plus CPacket.TCPIP_BUFFER_TOTAL_SIZE, keeping the
            // bytes already written.
            int nTempSize = m_nDataSize + nSize + CPacket.TCPIP_BUFFER_TOTAL_SIZE;
            Initialize((short)nTempSize);
            m_nSendOffset = (byte)(m_nSendOffset + m_Header.m_nSize);
        }

        // 메모리 초기화
        var nChar = new Byte[nSize];
        Array.Clear(nChar, 0, nChar.Length);


        // 데이터 넣기
        nChar = Encoding.UTF8.GetBytes(s);
        Buffer.BlockCopy(nChar, 0, m_pData, m_nSendOffset, nChar.Length);

        m_nSendOffset = (short)(m_nSendOffset + nSize); // 앞으로 데이터 넣을 위치
        // Size and write cursor advance together, so the size in bytes 0-1 always covers
        // everything written.
        m_Header.m_nSize = (short)(m_Header.m_nSize + nSize);       // 패킷의 총크기

        // 멤버 채움
        var nSend = new Byte[2];
        Array.Clear(nSend, 0, nSend.Length);
        nSend = BitConverter.GetBytes(m_Header.m_nSize);
        // Rewrites only bytes 0-1. The ID in bytes 2-3 is untouched.
        Buffer.BlockCopy(nSend, 0, m_pData, 0, nSend.Length);
    }

    //bool 추가
    public void Add(Boolean b)
    {
        short nSize = 1;

        if (GetSize() + nSize >= m_nDataSize) // size : 추가되는 데이터 사이즈 
        {
            return;
        }

        if (m_nSendOffset + nSize >= m_nDataSize) // size : 추가되는 데이터 사이즈 
        {
            int nTempSize = m_nDataSize + nSize + CPacket.TCPIP_BUFFER_TOTAL_SIZE;
            Initialize((short)nTempSize);
            m_nSendOffset = (byte)(m_nSendOffset + m_Header.m_nSize);
        }

        // 메모리 초기화
        var pData = new Byte[nSize];
        Array.Clear(pData, 0, pData.Length);

        // 데이터 넣기
        if (b) pData[0] = 1;
        else pData[0] = 0;
        Buffer.BlockCopy(pData, 0, m_pData, m_nSendOffset, pData.Length);

        m_nSendOffset = (short)(m_nSendOffset + nSize); // 앞으로 데이터 넣을 위치
        m_Header.m_nSize = (short)(m_Header.m_nSize + nSize);       // 패킷의 총크기

        // 멤버 채움
        var nChar = new Byte[2];
        Array.Clear(nChar, 0, nChar.Length);
        nChar = BitConverter.GetBytes(m_Header.m_nSize);
        Buffer.BlockCopy(nChar, 0, m_pData, 0, nChar.Length);
    }

    //byte 추가
    public void Add(byte n)
    {
        short nSize = 1;

        if (GetSize() + nSize >= m_nDataSize) // size : 추가되는 데이터 사이즈 
        {
            return;
        }

        if (m_nSendOffset + nSize >= m_nDataSize) // size : 추가되는 데이터 사이즈 
        {
            int nTempSize = m_nDataSize + nSize + CPacket.TCPIP_BUFFER_TOTAL_SIZE;
            Initialize((short)nTempSize);
            m_nSendOffset = (byte)(m_nSendOffset + m_Header.m_nSize);
        }

        // 메모리 초기화
        var nChar = new Byte[nSize];
        Array.Clear(nChar, 0, nChar.Length);

        // 데이터 넣기
        nChar[0] = n;
        Buffer.BlockCopy(nChar, 0, m_pData, m_nSendOffset, nChar.Length);

        m_nSendOffset = (short)(m_nSendOffset + nSize); // 앞으로 데이터 넣을 위치
        m_Header.m_nSize = (short)(m_Header.m_nSize + nSize);       // 패킷의 총크기

        // 멤버 채움
        var nChar1 = new Byte[2];
        Array.Clear(nChar1, 0, nChar1.Length);
        nChar1 = BitConverter.GetBytes(m_Header.m_nSize);
        Buffer.BlockCopy(nChar1, 0, m_pData, 0, nChar1.Length);
    }

    //short 추가
    public void Add(short n)
    {
        short nSize = sizeof(short);

        if (GetSize() + nSize >= m_nDataSize) // size : 추가되는 데이터 사이즈 
        {
            return;
        }

        if (m_nSendOffset + nSize >= m_nDataSize) // size : 추가되는 데이터 사이즈 
        {
            int nTempSize = m_nDataSize + nSize + CPacket.TCPIP_BUFFER_TOTAL_SIZE;
            Initialize((short)nTempSize);
            m_nSendOffset = (byte)(m_nSendOffset + m_Header.m_nSize);
        }

        // 메모리 초기화
        var nChar = new Byte[nSize];
        Array.Clear(nChar, 0, nChar.Length);

        // 데이터 넣기
        nChar = BitConverter.GetBytes(n);
        Buffer.BlockCopy(nChar, 0, m_pData, m_nSendOffset, nChar.Length);

        m_nSendOffset = (short)(m_nSendOffset + nSize); // 앞으로 데이터 넣을 위치
        m_Header.m_nSize = (short)(m_Header.m_nSize + nSize);       // 패킷의 총크기

        // 멤버 채움
        var nChar1 = new Byte[nSize];
        Array.Clear(nChar1, 0, nChar1.Length);
        nChar1 = BitConverter.GetBytes(m_Header.m_nSize);
        Buffer.BlockCopy(nChar1, 0, m_pData, 0, nChar1.Length);
    }

    //int 추가
    public void Add(int n)
    {
        short nSize = sizeof(int);

        // With capacity 100 and size 96, this 4-byte int is refused, because 96 + 4 = 100 meets
        // the limit.
        if (GetSize() + nSize >= m_nDataSize) // size : 추가되는 데이터 사이즈 
        {
            return;
        }

        if (m_nSendOffset + nSize >= m_nDataSize) // size : 추가되는 데이터 사이즈 
        {
            int nTempSize = m_nDataSize + nSize + CPacket.TCPIP_BUFFER_TOTAL_SIZE;
            Initialize((short)nTempSize);
            m_nSendOffset = (byte)(m_nSendOffset + m_Header.m_nSize);
        }

        // 메모리 초기화
        var nChar = new Byte[nSize];
        Array.Clear(nChar, 0, nChar.Length);

        // 데이터 넣기
        nChar = BitConverter.GetBytes(n);
        Buffer.BlockCopy(nChar, 0, m_pData, m_nSendOffset, nChar.Length);

        m_nSendOffset = (short)(m_nSendOffset + nSize); // 앞으로 데이터 넣을 위치
        m_Header.m_nSize = (short)(m_Header.m_nSize + nSize);       // 패킷의 총크기

        // 멤버 채움
        var nChar1 = new Byte[nSize];
        Array.Clear(nChar1, 0, nChar1.Length);
        nChar1 = BitConverter.GetBytes(m_Header.m_nSize);
        Buffer.BlockCopy(nChar1, 0, m_pData, 0, nChar1.Length);
    }

    //Long추가
    public void Add(long n)
    {
        short nSize = sizeof(long);

        if (GetSize() + nSize >= m_nDataSize) // size : 추가되는 데이터 사이즈 
        {
            return;
        }

        if (m_nSendOffset + nSize >= m_nDataSize) // size : 추가되는 데이터 사이즈 
        {
            int nTempSize = m_nDataSize + nSize + CPacket.TCPIP_BUFFER_TOTAL_SIZE;
            Initialize((short)nTempSize);
            m_nSendOffset = (byte)(m_nSendOffset + m_Header.m_nSize);
        }

        // 메모리 초기화
        var nChar = new Byte[nSize];
        Array.Clear(nChar, 0, nChar.Length);

        // 데이터 넣기
        nChar = BitConverter.GetBytes(n);
        Buffer.BlockCopy(nChar, 0, m_pData, m_nSendOffset, nChar.Length);

        m_nSendOffset = (short)(m_nSendOffset + nSize); // 앞으로 데이터 넣을 위치
        m_Header.m_nSize = (short)(m_Header.m_nSize + nSize);       // 패킷의 총크기

        // 멤버 채움
        var nChar1 = new Byte[nSize];
        Array.Clear(nChar1, 0, nChar1.Length);
        nChar1 = BitConverter.GetBytes(m_Header.m_nSize);
        Buffer.BlockCopy(nChar1, 0, m_pData, 0, nChar1.Length);
    }

    //패킷 정보 얻기
    public byte[] GetData()
    {
        // Returns the live buffer, not a copy. Its length exceeds the packet, so callers need
        // GetSize() to know how many bytes to send.
        return m_pData;
    }


    /// <summary>
    /// Zeroes the buffer in place, keeping its length, and resets the read cursor and size. The
    /// write cursor is left as it was.
    /// </summary>
    public void Clear()
    {
        if( null == m_pData )
        {
            m_pData = new byte[ CPacket.TCPIP_BUFFER_TOTAL_SIZE ];
        }

        if( null == m_Header )
        {
            m_Header = new PacketHeader();
        }

        m_nDataSize = 0;
        m_nRecvOffset = 0;
        m_bIsEncrypted = false;
        m_bIsDecrypted = false;

        Array.Clear( m_pData, 0, m_pData.Length );
        m_Header.Reset();
    }

    //Get Packet
    public bool Get( byte[] data )
    {
        if( null == m_pData )
        {
            m_pData = new byte[ CPacket.TCPIP_BUFFER_TOTAL_SIZE ];
        }

        if( null == m_Header )
        {
            m_Header = new PacketHeader();
        }

        Array.Clear( m_pData, 0, m_pData.Length );

        if( !GetHeader( data ) ) return false;

        return true;
    }

    //Byte Packet에서 bool 얻기
    public bool GetBoolean()
    {
        var bBool = new byte[1];
        GetData(bBool, 1);
        if (bBool[0] == 1) return true;
        return false;
    }

    //Byte Packet에서 byte 얻기
    public byte GetByte()
    {
        var n = new byte[1];
        GetData(n, 1);
        return n[0];
    }

    //Byte Packet에서 Short 얻기
    public short GetShort()
    {
        var n = new byte[2];
        GetData(n, 2);

        return BitConverter.ToInt16(n, 0);
    }

    //Byte Packet에서 int 얻기
    public int GetInt()
    {
        var n = new byte[4];
        GetData(n, 4);

        return BitConverter.ToInt32(n, 0);
    }

    //Byte Packet에서 double 얻기
    internal double GetDouble()
    {
        var n = new byte[8];
        GetData(n, 8);

        return BitConverter.ToDouble(n, 0);
    }

    //Byte Packet에서 string 얻기
    public string GetString()
    {
        byte[] szString = null;

        // Scans only up to m_nDataSize. If no zero byte comes before it, the result is empty and
        // the read cursor does not move.
        for( short i = m_nRecvOffset; i < m_nDataSize; ++i )
        {
            if( m_pData[ i ] == 0 )
            {
                szString = new byte[i - m_nRecvOffset];
                GetData( szString, i - m_nRecvOffset );
                // Steps past the terminator. An empty string is a lone zero: nothing is copied and
                // the cursor advances by 1.
                ++m_nRecvOffset;
                break;
            }
        }
        if( null == szString ) return string.Empty;

        return Encoding.UTF8.GetString( szString );
    }

    //Byte Packet에서 Long 얻기
    public long GetLong()
    {
        var n = new byte[8];
        GetData(n, 8);

        return BitConverter.ToInt64(n, 0);
    }

    public void SetHeader( int nSignal )
    {
        // Starts a SetData-style packet. Here m_nDataSize is the write end, beginning right after
        // the header.
        Clear();
        m_nDataSize = CPacket.TCPIP_HEADER_SIZE; // 4 bytes

        m_Header.set( m_pData );
        m_Header.m_nID = GD.UNIQUE_MSG_ID;
        m_Header.m_nSize = CPacket.TCPIP_HEADER_SIZE;
        m_Header.setObjectToB();
        m_Header.BToSource(m_pData, 0);
    }

    public bool GetHeader( byte[] pData )
    {
        Clear();

        if( null == m_pData ) return false;

        if( null == pData || pData.Length < CPacket.TCPIP_HEADER_SIZE ) return false;

        // The size must be read from the raw input first, to know how many bytes to copy.
        m_Header.set( pData );

        // Rejects sizes smaller than a header or larger than the input or the buffer. Bytes in
        // pData past m_nSize are ignored.
        if( m_Header.m_nSize < CPacket.TCPIP_HEADER_SIZE
            || m_Header.m_nSize > pData.Length
            || m_Header.m_nSize > m_pData.Length )
        {
            m_Header.Reset();
            return false;
        }

        Array.Copy( pData, 0, m_pData, 0, m_Header.m_nSize );

        m_Header.set( m_pData );

        // Clear reset the decrypted flag, so this runs exactly once per received packet.
        Decrypt(GD.DF_PACKET_ENCRYPT_VARIABLE);
        m_nRecvOffset = CPacket.TCPIP_HEADER_SIZE; // 4 bytes
        // From here on, m_nDataSize bounds GetString to this packet.
        m_nDataSize = m_Header.m_nSize;
        return true;  
            
    }

    /// <summary>
    /// Writes the first Size bytes of pSrc's 4-byte host-order form at the write end. A Size above
    /// 4 makes Buffer.BlockCopy throw.
    /// </summary>
    public void SetData(int pSrc, int Size)
    {
        if (0 == Size) return;

        // Re-reads the header from the buffer, so the size added below starts from what is stored.
        m_Header.set(m_pData);
        var pChar = BitConverter.GetBytes(pSrc);
        Buffer.BlockCopy(pChar, 0, m_pData, m_nDataSize, Size);        
        m_nDataSize += (short)Size;
        m_Header.m_nSize = (short)(m_Header.m_nSize + Size);

        m_Header.setObjectToB();
        m_Header.BToSource(m_pData, 0);
    }

    public void SetData(byte[] pSrc, int Size)
    {
        if( 0 == Size || null == pSrc ) return;
        m_Header.set( m_pData );

        Buffer.BlockCopy( pSrc, 0, m_pData, m_nDataSize, Size );

        m_nDataSize += (short)Size;
        m_Header.m_nSize = (short)( m_Header.m_nSize + Size );

        m_Header.setObjectToB();
        m_Header.BToSource(m_pData, 0);
    }

    /// <summary>
    /// Size counts UTF-8 bytes, not characters, and no terminator is written, so GetString cannot
    /// find the end of this string.
    /// </summary>
    public void SetData(string sSrc, int Size)
    {
        if( 0 == Size || null == sSrc ) return;
        m_Header.set( m_pData );

        var pByte = Encoding.UTF8.GetBytes( sSrc );
        Buffer.BlockCopy( pByte, 0, m_pData, m_nDataSize, Size );

        m_nDataSize += (short)Size;
        m_Header.m_nSize = (short)(m_Header.m_nSize + Size);

        m_Header.setObjectToB();
        m_Header.BToSource(m_pData, 0);
    }

    /// <summary>
    /// Reads are bounded by the array length, not by m_nDataSize. A Size of 0 or less reads nothing
    /// and leaves the cursor in place.
    /// </summary>
    public void GetData(byte[] pData, int Size)
    {
        if (Size <= 0) return;

        Buffer.BlockCopy(m_pData, m_nRecvOffset, pData, 0, Size);
        m_nRecvOffset += (short)Size;
    }

    public byte[] GetDataPtr()
    {
        return m_pData;
    }

    public int GetTotalSize()
    {
        return m_nDataSize;
    }
	//test 코드
    public PacketHeader GetHeaderPtr()
    {
        return m_Header;
    }

    /// <summary>
    /// Dumps m_nDataSize bytes as decimals. After SetID that is the whole capacity, not only the
    /// written part.
    /// </summary>
    internal string InfoString()
    {
        var sb = new StringBuilder();
        for (int i = 0; i < m_nDataSize; ++i)
        {
            sb.Append(m_pData[i] + " ");
        }

        return sb.ToString();
    }
}
